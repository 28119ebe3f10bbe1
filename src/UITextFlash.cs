/*
 * Flashes a Text's color to FlashColor and back each time Flash is called. Update blends from the
 * starting color to FlashColor over flashTime seconds, then back over backFlashTime seconds, using
 * one timer that each phase resets.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITextFlash : MonoBehaviour
{
    public Color FlashColor = Color.red;
    float flashTime = .1f;
    float backFlashTime = .1f;

    bool flash = true;
    Text text;
    Color oriColor;
    float timeCounter;
    bool flashing;
    bool backFlashing;

    void Awake()
    {
        text = GetComponent<Text>();
        // The starting color is captured once, so the fade back always ends on the color the Text
        // had at Awake.
        oriColor = text.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (flash)
        {
            timeCounter += Time.deltaTime;
            float perc = 0;
            if (flashing)
            {
                // With flashTime 0.1, after 0.05 s perc is 0.5 and the color is halfway between
                // the two.
                perc = (timeCounter / flashTime);
                if (perc >= 1)
                {
                    text.color = FlashColor;
                    timeCounter = 0;
                    flashing = false;
                    backFlashing = true;
                    // Returning here makes the back phase start on the next frame with the timer
                    // at zero.
                    return;
                }
                else
                {
                    Color col = Color.Lerp(oriColor, FlashColor, perc);
                    text.color = col;
                }
            }
            if (backFlashing)
            {
                perc = (timeCounter / backFlashTime);
                if (perc >= 1)
                {
                    text.color = oriColor;
                    timeCounter = 0;
                    backFlashing = false;
                    flash = false;
                }
                else
                {
                    Color col = Color.Lerp(FlashColor, oriColor, perc);
                    text.color = col;
                }
            }
        }
    }

    public void Flash ()
    {
        flash = true;
        flashing = true;
    }
}
