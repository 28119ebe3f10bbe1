/*
 * Fades a set of Text, Image and RawImage colors from startingColor to endingColor, starting
 * startingTime seconds after enable and lasting duration seconds. OnEnable rewinds the timer.
 * Update interpolates inside the window, then snaps every element to endingColor and stops once
 * the timer passes the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorChange : MonoBehaviour
{
    public Text[] texts;
    public Image[] images;
    public RawImage[] rawImages;
    public Color startingColor;
    public Color endingColor;
    public float startingTime;
    public float duration;
    public float timer;
    private bool active;

    private void OnEnable()
    {
        // With a delayed start the elements keep their current colors until startingTime; only an
        // immediate start sets startingColor here.
        if (startingTime == 0)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = startingColor;
            }
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = startingColor;
            }
            for (int i = 0; i < rawImages.Length; i++)
            {
                rawImages[i].color = startingColor;
            }
        }
        timer = 0;
        active = true;
    }

    private void Update()
    {
        if (active)
        {
            // The timer only advances while it is still short of the end time; the snap below
            // fires on the first frame that carries it past.
            if (timer < (startingTime + duration))
            {
                timer += Time.deltaTime;
                if (timer > (startingTime + duration))
                {
                    for (int i = 0; i < texts.Length; i++)
                    {
                        texts[i].color = endingColor;
                    }
                    for (int i = 0; i < images.Length; i++)
                    {
                        images[i].color = endingColor;
                    }
                    for (int i = 0; i < rawImages.Length; i++)
                    {
                        rawImages[i].color = endingColor;
                    }

                    active = false;
                }
            }

            // Example: startingTime 1, duration 2 and timer 2 give percent 0.5. With duration 0
            // this range is empty, so only the final snap applies.
            if (timer >= startingTime && timer < (startingTime + duration))
            {
                float percent = (timer - startingTime) / duration;
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i].color = Color.Lerp(startingColor, endingColor, percent);
                }
                for (int i = 0; i < images.Length; i++)
                {
                    images[i].color = Color.Lerp(startingColor, endingColor, percent);
                }
                for (int i = 0; i < rawImages.Length; i++)
                {
                    rawImages[i].color = Color.Lerp(startingColor, endingColor, percent);
                }
            }
        }
    }
}
