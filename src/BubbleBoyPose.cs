/*
 * Drives a character's face and fur from keyboard input. The top and bottom face renderers each
 * show one cell of a shared texture atlas, picked by moving mainTextureOffset to a row for the
 * current person and a column for the current expression. changeState writes the base cell to both
 * halves and rerolls the blink and talk timers; Blink then shifts only the top half one column
 * over, and Talk toggles the bottom half between its base column and the next. Update polls keys,
 * runs the blink timer, ties talking to the AudioSource and flaps the mouth while talking, and the
 * Animator receives the run style, the moving flag and direct state plays.
 */
using System;
using Unity.Cinemachine;
using UnityEngine;

public class BubbleBoyPose : MonoBehaviour
{
    public Renderer TFaceRen;
    public Renderer BFaceRen;
    public Renderer FurrRen;
    /// <summary>
    /// Fur tints, cycled in order by the C key; index 0 is white and is the tint set in Awake.
    /// </summary>
    Color32[] FurrColors = new Color32[]{new Color32(255, 255, 255, 255),new Color32(255, 100, 100, 255),new Color32(100, 255, 100, 255),new Color32(100, 100, 255, 255),new Color32(255, 255, 100, 255),new Color32(255, 100, 255, 255),new Color32(100, 255, 255, 255)};
    int currFurrColor = 0;
    /// <summary>
    /// One atlas row origin per person, indexed by currPeep; each y steps down by roughly 0.14 to
    /// 0.15, and every face offset adds whole column widths to the x.
    /// </summary>
    Vector2[] PeepOffset = new Vector2[]
    { new Vector2(-.001f, .001f), new Vector2(-.006f, -.15f), new Vector2(-.0015f, -.29f), new Vector2(-.0035f, -.44f), new Vector2(-.009f, -.59f), new Vector2(-.001f, -.72f), new Vector2(-.001f, -.86f) };
    EXPRESSION expression = EXPRESSION.IDLE;
    /// <summary>
    /// Column width in the face atlas. A face's x offset is the row x plus (expression + 0 or 1)
    /// times this: expression 2 blinking gives row x + 3 × 0.125 = row x + 0.375.
    /// </summary>
    float columnWidth = 0.125f;



    Animator anim;
    AudioSource aud;
    int runStyle;
    int currPeep;
    public PEEPS peep;

    /// <summary>
    /// Countdowns in seconds: blinking is how long the eyes stay shut, notBlinking is the wait
    /// until the next blink, and talking is the wait until the mouth next toggles.
    /// </summary>
    float blinking = 0.1f, notBlinking = 3f, talking = 0.5f;
    /// <summary>
    /// isOpen records which of the two mouth columns the bottom face shows, so Talk can alternate
    /// between them.
    /// </summary>
    bool isBlinking, isTalking, isOpen, isRunning;
    /// <summary>
    /// Whether the AudioSource was playing last frame; Update compares it to find the frames where
    /// playback starts or stops.
    /// </summary>
    bool wasPlaying;
    // Start is called before the first frame update
    void Awake()
    {
        anim = GetComponent<Animator>();
        aud = GetComponent<AudioSource>();
        blinking = 0.1f;
        isBlinking = false;
        notBlinking = 1;
        // Starts in PICKUP; this changeState uses row 0, and ChangePerson below redraws it once
        // the person is set.
        expression = EXPRESSION.PICKUP;
        changeState(expression);
        currFurrColor = 0;
        FurrRen.material.color = FurrColors[currFurrColor];
        // -1 asks SetRunStyle for a random style.
        SetRunStyle(-1);
        ChangePerson(peep);

        // Turns the character once to face the main camera, so a camera tagged MainCamera must
        // exist.
        transform.LookAt(Camera.main.transform);
    }
    void SetRunStyle(int _runStyle)
    {
        runStyle = _runStyle;
        // The N key steps runStyle up by one and it wraps to 0 past 5, so manual styles run 0 to
        // 5, while the random pick from the int Random.Range(0, 5) is 0 to 4 because the upper
        // bound is excluded.
        if(runStyle > 5) { runStyle = 0; }
        if(runStyle == -1) { runStyle = UnityEngine.Random.Range(0, 5); }
        
        anim.SetInteger("runStyle", runStyle);
    }
    void SetIsRunning(bool _isRunning)
    {
        isRunning = _isRunning;
        if(anim.GetBool("isMoving") != _isRunning) { anim.SetBool("isMoving", _isRunning); }
        // Running swaps the face to SPEED and stopping swaps it to IDLE; changeState is skipped
        // when the face is already there, so the timers are not rerolled.
        if(isRunning && expression != EXPRESSION.SPEED) { changeState(EXPRESSION.SPEED); }
        if (!isRunning && expression != EXPRESSION.IDLE) { changeState(EXPRESSION.IDLE); }
    }
    void ChangePerson(int peep)
    {
        currPeep = peep;
        // Wraps to row 0 past the last row, so P cycles through all seven persons: from 6,
        // currPeep + 1 = 7 becomes 0.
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
        // Blinking shows the next column over: person 1 with an expression value of 1 gives x =
        // -0.006 + 2 × 0.125 = 0.244, y = -0.15.
        Vector2 offset = new Vector2(PeepOffset[currPeep].x + (((int)expression + BlinkInt) * columnWidth), PeepOffset[currPeep].y);
        TFaceRen.material.mainTextureOffset = offset;
    }
    void Talk()
    {
        isOpen = !isOpen;
        int TalkInt;
        if (isOpen) TalkInt = 1;
        else { TalkInt = 0; }
        // Same layout as Blink but on the bottom face: the closed mouth is the base column and the
        // open mouth the next.
        Vector2 offset = new Vector2(PeepOffset[currPeep].x + (((int)expression + TalkInt) * columnWidth), PeepOffset[currPeep].y);
        BFaceRen.material.mainTextureOffset = offset;
    }
    void changeState(EXPRESSION _expression)
    {
        // An expression change cancels a blink in progress, because the base cell written below
        // replaces the shut-eye cell, and it restarts both timers: the next blink comes after 1 or
        // 2 whole seconds and the next mouth toggle after 0.1, 0.2 or 0.3 s.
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
       if(Input.GetKeyUp(KeyCode.Q))
        {
            // Q pairs the DAMAGE face with the "Old Man Idle" animator state, the same way E pairs
            // PICKUP with "Victory".
            changeState(EXPRESSION.DAMAGE);
            anim.Play("Old Man Idle");
        }
       if(Input.GetKeyUp(KeyCode.W))
        {
            changeState(EXPRESSION.IDLE);
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            changeState(EXPRESSION.PICKUP);
            anim.Play("Victory");
        }
        if (Input.GetKeyUp(KeyCode.R))
        {
            changeState(EXPRESSION.SPEED);
        }
        if(Input.GetKeyUp(KeyCode.M))
        {
            SetIsRunning(!isRunning);
        }
        if (Input.GetKeyUp(KeyCode.N))
        {
            SetRunStyle(runStyle + 1);
        }
        if (Input.GetKeyUp(KeyCode.C))
        {
            CycleColor();
        }
        if (Input.GetKeyUp(KeyCode.P))
        {
            ChangePerson(currPeep + 1);
        }
        if (Input.GetKeyUp(KeyCode.T))
        {
            // T toggles talking by hand; an audio start or stop below overrides it.
            isTalking = !isTalking;
        }

        // Eyes stay open for notBlinking seconds, shut for 0.1 s, then reopen with a fresh wait of
        // 1 or 2 s.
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

        // Talking follows the AudioSource when it starts or stops; between those changes T toggles it.
        if(aud.isPlaying && !wasPlaying)
        {
            isTalking = true;
        }
        else if(!aud.isPlaying && wasPlaying) {isTalking = false; if(isOpen) { Talk(); } }
        wasPlaying = aud.isPlaying;

        if(isTalking)
        {
            talking -= Time.deltaTime;
            if(talking <= 0)
            {
                Talk();
                // Each toggle waits 0.1 to 0.3 s in 0.1 steps, so the mouth flaps irregularly.
                talking = UnityEngine.Random.Range(1, 4) * 0.1f;
            }
        }
    }
}
