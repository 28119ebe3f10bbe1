/*
 * When Flash is called, shifts this object's Image to FlashColor over flashTime seconds and then
 * back to its Awake color over backFlashTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageColorFlash : MonoBehaviour
{
    public Color FlashColor = Color.red;
    public float flashTime = 0.1f;
    public float backFlashTime = 0.1f;
    private Image sprite = null;
    private Color oriColor;
    /// <summary>
    /// True at start but with neither phase flag set, so Update only advances the counter until
    /// Flash sets a phase.
    /// </summary>
    private bool flash = true;
    private float timeCounter;
    private bool flashing;
    private bool backFlashing;

    private void Awake()
    {
        sprite = GetComponent<Image>();
        oriColor = sprite.color;
    }

    private void Update()
    {
        if (flash)
        {
            timeCounter += Time.deltaTime;
            float percent = 0;
            if (flashing)
            {
                percent = timeCounter / flashTime;
                // At the end of the forward phase the color is set exactly, the counter resets and
                // the return starts on the next frame.
                if (percent >= 1)
                {
                    sprite.color = FlashColor;
                    timeCounter = 0;
                    flashing = false;
                    backFlashing = true;
                    return;
                }
                Color newColor = Color.Lerp(oriColor, FlashColor, percent);
                sprite.color = newColor;
            }
            if (backFlashing)
            {
                percent = timeCounter / backFlashTime;
                if (percent >= 1)
                {
                    sprite.color = oriColor;
                    timeCounter = 0;
                    backFlashing = false;
                    // Clearing flash stops Update from counting until the next Flash call.
                    flash = false;
                    return;
                }
                Color newColor = Color.Lerp(FlashColor, oriColor, percent);
                sprite.color = newColor;
            }

            
        }
    }

    public void Flash()
    {
        flash = true;
        flashing = true;
    }
}
