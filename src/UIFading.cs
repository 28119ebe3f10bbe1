/*
 * Fades the alpha of the listed Texts and Images in and then out, leaving their RGB untouched, on
 * a timer that restarts at each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFading : MonoBehaviour
{
    public Text[] texts;
    public Image[] images;
    public float fadeInStartTime = 0f;
    public float fadeInEndTime = 0.2f;
    public float fadeOutStartTime = 0.8f;
    public float fadeOutEndTime = 1f;
    public float timer;

    private void OnEnable()
    {
        // Alpha starts at 1, so with a fadeInStartTime above 0 the elements show fully until the
        // fade-in begins.
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, 1);
        }
        for (int i = 0; i < images.Length; i++)
        {
            images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 1);
        }
        timer = 0;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= fadeInStartTime && timer < fadeInEndTime)
        {
            // With the defaults, timer 0.1 gives alpha 0.5.
            float percent = (timer - fadeInStartTime) / (fadeInEndTime - fadeInStartTime);
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, percent);
            }
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, percent);
            }
        }
        // No alpha is written between fadeInEndTime and fadeOutStartTime. This branch has no upper
        // bound and recomputes every frame after fadeOutStartTime; with the defaults, timer 0.9
        // gives alpha 0.5.
        if (timer >= fadeOutStartTime)
        {
            float percent = 1 - ((timer - fadeOutStartTime) / (fadeOutEndTime - fadeOutStartTime));
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].color = new Color(texts[i].color.r, texts[i].color.g, texts[i].color.b, percent);
            }
            for (int i = 0; i < images.Length; i++)
            {
                images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, percent);
            }
        }
    }
}
