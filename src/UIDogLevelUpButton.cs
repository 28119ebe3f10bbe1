/*
 * Implements a hold-to-confirm button. While enabled, each frame it reads whether player one's
 * buffered input contains buttonToHold and adds up the held time. It sets active once the time
 * reaches holdTime, and releasing resets the progress. The fill image shows progress: for example,
 * holdTime 1 with 0.25 s held gives a fill of 0.25.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDogLevelUpButton : MonoBehaviour
{
    public Text txt_value;
    public Image fillImage;
    public Image img_disabled;
    public Color color_text_enabled;
    public Color color_text_diabled;

    public float holdTime = 1;
    public float holdAmount;
    bool holding;
    float holdTimeCounter;
    public bool canHold = true;
    public CommandButtons buttonToHold;
    public bool active;

    // Update is called once per frame
    void Update()
    {
        if (canHold)
        {
            // With one player the single buffer is read; otherwise the first player's first buffer
            // is read.
            if (InputBuffer.instance.numPlayers == 1)
                holding = InputBuffer.instance.buffer[0].buttons.Contains(buttonToHold);
            else
                holding = InputBuffer.instance.buffers[0][0].buttons.Contains(buttonToHold);

            if (holding)
            {
                holdTimeCounter += Time.deltaTime;
                holdAmount = holdTimeCounter / holdTime;
                // The counter keeps growing past holdTime, so holdAmount can exceed 1, and active
                // stays true until the button is released.
                if (holdTimeCounter >= holdTime)
                {
                    active = true;
                }
            }
            else
            {
                holdTimeCounter = 0;
                holdAmount = 0;
                active = false;
            }
            fillImage.fillAmount = holdTimeCounter / holdTime;
        }
    }

    /// <summary>
    /// Disabling only stops Update from reading input; progress already built up is cleared by
    /// Reset, not here.
    /// </summary>
    public void SetEnabled(bool activate = true)
    {
        canHold = activate;

        if (canHold)
        {
            txt_value.color = color_text_enabled;
            img_disabled.gameObject.SetActive(false);
            
        }
        else
        {
            txt_value.color = color_text_diabled;
            img_disabled.gameObject.SetActive(true);
        }
    }

    public void Reset()
    {
        holdTimeCounter = 0;
        holdAmount = 0;
        active = false;
        fillImage.fillAmount = 0;
    }
}
