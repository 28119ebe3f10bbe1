/*
 * Cross-fades two stacked Images through a sprite list. img1 holds the current sprite at
 * targetAlpha for timePerFrame seconds, then over transitionTime it fades out while img2, which
 * holds the next sprite, fades in. setFrames then moves both one sprite on, so img1 takes over the
 * sprite that img2 just showed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFadeBetweenImages : MonoBehaviour
{
    public Image img1;
    public Image img2;
    public float targetAlpha;
    public float timePerFrame;
    public float transitionTime;
    public Sprite[] images;

    private float timeCounter;
    private bool inFrame;
    private int currentFrame;

    void Start()
    {
        currentFrame = 0;
        setFrames(currentFrame);
        inFrame = true;
    }

    private void setFrames(int frameNum)
    {
        img1.sprite = images[frameNum];
        img1.color = new Color(1, 1, 1, targetAlpha);
        img2.color = new Color(1, 1, 1, 0);
        // The last sprite is paired with the first, so the cycle wraps.
        if (frameNum + 1 >= images.Length)
        {
            img2.sprite = images[0];
        }
        else
        {
            img2.sprite = images[frameNum + 1];
        }
    }

    void Update()
    {
        timeCounter += Time.deltaTime;
        if (inFrame)
        {
            if (timeCounter >= timePerFrame)
            {
                inFrame = false;
                timeCounter = 0;
            }
        }
        else
        {
            float percent = timeCounter / transitionTime;
            // Example: targetAlpha 0.8 and percent 0.25 give img1 an alpha of 0.6 and img2 an
            // alpha of 0.2.
            Color c1 = new Color(1, 1, 1, percent * targetAlpha);
            Color c2 = new Color(1, 1, 1, (1 - percent) * targetAlpha);
            img1.color = c2;
            img2.color = c1;

            if (timeCounter >= transitionTime)
            {
                inFrame = true;
                timeCounter = 0;
                currentFrame++;
                if (currentFrame >= images.Length)
                {
                    currentFrame = 0;
                }

                setFrames(currentFrame);
            }
        }
    }
}
