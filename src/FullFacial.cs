/*
 * Uses the same face-atlas, blink and mouth logic as the key-driven pose, but gameplay drives it:
 * it reads the parent's BallController and PlayerPowerupController every frame. Rotate input
 * switches between running with the SPEED face and idling, an active powerup plays Victory with
 * the PICKUP face, and the AudioSource drives talking. With no key controls, fur color and run
 * style are picked once in Awake and the person stays at row 0.
 */
using UnityEngine;

public class FullFacial : MonoBehaviour
{
    public Renderer TFaceRen;
    public Renderer BFaceRen;
    public Renderer FurrRen;
    public BallController ball;
    public PlayerPowerupController powerup;
    Color32[] FurrColors = new Color32[]{new Color32(255, 255, 255, 255),new Color32(255, 100, 100, 255),new Color32(100, 255, 100, 255),new Color32(100, 100, 255, 255),new Color32(255, 255, 100, 255),new Color32(255, 100, 255, 255),new Color32(100, 255, 255, 255)};
    int currFurrColor;
    Vector2[] PeepOffset = new Vector2[]
    { new Vector2(-.001f, .001f), new Vector2(-.006f, -.15f), new Vector2(-.0015f, -.29f), new Vector2(-.0035f, -.44f), new Vector2(-.009f, -.59f), new Vector2(-.001f, -.72f), new Vector2(-.001f, -.86f) };
    EXPRESSION expression = EXPRESSION.IDLE;
    float columnWidth = 0.125f;



    Animator anim;
    AudioSource aud;
    int runStyle;
    int currPeep;

    float blinking = 0.1f, notBlinking = 3f, talking = 0.5f;
    bool isBlinking, isTalking, isOpen, isRunning;
    // Start is called before the first frame update
    void Awake()
    {
        anim = GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
        // Both components come from the parent object and Update dereferences them every frame, so
        // the parent must carry both.
        ball = transform.parent.GetComponent<BallController>();
        powerup = transform.parent.GetComponent<PlayerPowerupController>();

        blinking = 0.1f;
        isBlinking = false;
        notBlinking = 1;

        expression = EXPRESSION.IDLE;
        changeState(expression);
        // The int Random.Range excludes its upper bound, so the pick is an index from 0 to 5 of
        // the seven tints.
        currFurrColor = UnityEngine.Random.Range(0, FurrColors.Length-1);
        FurrRen.material.color = FurrColors[currFurrColor];
        // -1 picks a random run style from 0 to 4.
        SetRunStyle(-1);
    }
    void SetRunStyle(int _runStyle)
    {
        runStyle = _runStyle;
        if(runStyle > 5) { runStyle = 0; }
        if(runStyle == -1) { runStyle = UnityEngine.Random.Range(0, 5); }

        anim.SetInteger("runStyle", runStyle);
    }
    void SetIsRunning(bool _isRunning)
    {
        // Update calls this every frame, so the early return limits it to real changes; without
        // it, a PICKUP face set by a powerup while idle would be switched back to IDLE on the next
        // frame.
        if (isRunning == _isRunning) return;

        isRunning = _isRunning;
        if(anim.GetBool("isMoving") != _isRunning) { anim.SetBool("isMoving", _isRunning); }
        if(isRunning && expression != EXPRESSION.SPEED) { changeState(EXPRESSION.SPEED); }
        if (!isRunning && expression != EXPRESSION.IDLE) { changeState(EXPRESSION.IDLE); }
    }
    void ChangePerson(int peep)
    {
        currPeep = peep;
        // Wraps to row 0 past the last of the seven rows.
        if(currPeep > PeepOffset.Length-1) {  currPeep = 0; }
        changeState(expression);
    }
    void ChangePerson(PEEPS peep)
    {
        currPeep = (int)peep;
        changeState(expression);
    }
    void Blink(bool isblinking)
    {
        int BlinkInt;
        if(isblinking) BlinkInt = 1;
        else { BlinkInt = 0; }
        // The top face steps one column right while the eyes are shut.
        Vector2 offset = new Vector2(PeepOffset[currPeep].x + (((int)expression + BlinkInt) * columnWidth), PeepOffset[currPeep].y);
        TFaceRen.material.mainTextureOffset = offset;
    }
    void Talk()
    {
        isOpen = !isOpen;
        int TalkInt;
        if (isOpen) TalkInt = 1;
        else { TalkInt = 0; }
        // The bottom face alternates between the base column and the next as the mouth opens and
        // closes.
        Vector2 offset = new Vector2(PeepOffset[currPeep].x + (((int)expression + TalkInt) * columnWidth), PeepOffset[currPeep].y);
        BFaceRen.material.mainTextureOffset = offset;
    }
    void changeState(EXPRESSION _expression)
    {
        // Cancels any blink in progress and rerolls the timers: the next blink comes after 1 or 2
        // s and the next mouth toggle after 0.1 to 0.3 s.
        isBlinking = false;
        notBlinking = UnityEngine.Random.Range(1, 3);
        talking = UnityEngine.Random.Range(1, 4) * 0.1f;

        expression = _expression;
        

        Vector2 offset = new Vector2(PeepOffset[currPeep].x + ((int)expression * columnWidth), PeepOffset[currPeep].y);
        TFaceRen.material.mainTextureOffset = offset;
        BFaceRen.material.mainTextureOffset = offset;
    }
    void CycleColor()
    {

        currFurrColor++;
        if (currFurrColor >= FurrColors.Length) { currFurrColor = 0; }
        FurrRen.material.color = FurrColors[currFurrColor];
    }

    // Update is called once per frame
    void Update()
    {
        // Any nonzero Rotate input counts as running, so the face and the animator's isMoving
        // follow whether the player is steering.
        if (ball.Actions.Rotate.Value.x != 0 || ball.Actions.Rotate.Value.y != 0)
        {
            SetIsRunning(true);
        }
        else
        {
            SetIsRunning(false);
        }
        
        if(powerup.activatePowerup)
        {
            AnimatorStateInfo animStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            Debug.Log(animStateInfo.IsName("Victory"));
            // The powerup flag stays set across frames, so this check keeps Victory from
            // restarting at its first frame every frame while it is already playing.
            if (!animStateInfo.IsName("Victory"))
            {
                changeState(EXPRESSION.PICKUP);
                anim.Play("Victory");
            }
        }

        if(!isBlinking)
        {
            notBlinking -= Time.deltaTime;
            if (notBlinking <= 0)
            {
                blinking = 0.1f;
                Blink(true);
                isBlinking = true;
            }
        }
        else if (isBlinking)
        {
            blinking -= Time.deltaTime;
            if (blinking <= 0)
            {
                notBlinking = UnityEngine.Random.Range(1, 3);
                Blink(false);
                isBlinking = false;
            }
        }

        // Talking mirrors the AudioSource: it starts on the first frame of playback, and when
        // playback stops it ends, with one last Talk to close an open mouth.
        if(aud.isPlaying && !isTalking)
        {
            isTalking = true;
        }
        else if(!aud.isPlaying && isTalking) {isTalking = false; if(isOpen) { Talk(); } }

        if(isTalking)
        {
            talking -= Time.deltaTime;
            if(talking <= 0)
            {
                Talk();
                // The next toggle comes after 0.1, 0.2 or 0.3 s.
                talking = UnityEngine.Random.Range(1, 4) * 0.1f;
            }
        }
    }
}
