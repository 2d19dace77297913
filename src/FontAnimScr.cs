/*
 * Pulses a TextMeshPro title's font size between 30 and 80, one point per tick, and loads the
 * MiniGame scene on any key press.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FontAnimScr : MonoBehaviour
{
    TMP_Text text;
    int maxSize = 80;
    int minSize = 30;
    bool goingUp = true;
    float timer = 0.015f;
    // Start is called before the first frame update
    void Awake()
    {
        text = GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.anyKeyDown) { SceneManager.LoadScene("MiniGame"); }
        timer -= Time.deltaTime;
        // A tick fires at most once per frame, so at high frame rates the size moves one point
        // every 0.01 s, and a full 30 to 80 to 30 cycle of 100 ticks takes about 1 s.
        if(timer <= 0)
        {
            if(goingUp && text.fontSize < maxSize)
            {
                text.fontSize++;
            }
            else if(goingUp && text.fontSize == maxSize)
            {
                goingUp = false;
                text.fontSize--;
            }
            else if(!goingUp && text.fontSize > minSize)
            {
                text.fontSize--;
            }
            else if (!goingUp && text.fontSize == minSize)
            {
                goingUp = true;
                text.fontSize++;
            }
            timer = 0.01f;
        }
    }
}
