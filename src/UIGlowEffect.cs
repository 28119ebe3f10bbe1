/*
 * Pulses this object's Image and/or Text between its original color and glowColor, with each half
 * of the pulse lasting changeColorTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlowEffect : MonoBehaviour
{
    public Color glowColor;
    public float changeColorTime;

    private Image image;
    private Text text;

    private float timeCounter;
    private Color oriColor;
    private bool upDown;

    private void Awake()
    {
        image = GetComponent<Image>();
        text = GetComponent<Text>();
        if (image != null)
        {
            oriColor = image.color;
        }
        if (text != null)
        {
            // When both components exist, the Text color wins and both then pulse from it.
            oriColor = text.color;
        }
    }

    private void OnEnable()
    {
        // Only the color is restored; the counter and direction carry over, so the pulse resumes
        // mid-leg.
        if (image != null)
        {
            image.color = oriColor;
        }
        if (text != null)
        {
            text.color = oriColor;
        }
    }

    private void Update()
    {
        if (image != null || text != null)
        {
            timeCounter += Time.deltaTime;
            if (timeCounter >= changeColorTime)
            {
                timeCounter = 0;
                upDown = !upDown;
            }
            // upDown starts false, so the first leg runs from glowColor back to the original and
            // shows glowColor at once.
            float percent = timeCounter / changeColorTime;
            if (image != null)
            {
                if (upDown)
                {
                    image.color = Color.Lerp(oriColor, glowColor, percent);
                }
                else
                {
                    image.color = Color.Lerp(glowColor, oriColor, percent);
                }
            }

            if (text != null)
            {
                if (upDown)
                {
                    text.color = Color.Lerp(oriColor, glowColor, percent);
                }
                else
                {
                    text.color = Color.Lerp(glowColor, oriColor, percent);
                }
            }
        }
    }
}
