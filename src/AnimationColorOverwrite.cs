/*
 * Tints the parent AnimationHandler's sprite renderer on a tick schedule. Entries in colorChanges
 * apply in order when currentFrame equals their changeInFrame, and the last entry's changeInFrame
 * sets the cycle length. When the cycle ends it restarts if loop is set, otherwise it disables
 * itself; disabling resets the color to white.
 */
using UnityEngine;

public class AnimationColorOverwrite : MonoBehaviour
{
    AnimationHandler animationHandler;
    SpriteRenderer spriteRenderer;

    public bool loop;
    public bool startInRandomFrame;

    public SpriteColorFrames[] colorChanges;

    int currentFrame;
    int totalFrames;
    int currentIndex;
    Color originalColor;

    void Start()
    {
        animationHandler = GetComponentInParent<AnimationHandler>();
        if(animationHandler != null)
        {
            spriteRenderer = animationHandler.spriteRenderer;
        }
        if(colorChanges.Length > 0)
        {
            // Only the entry at currentIndex is checked, so entries must rise in changeInFrame.
            // With {2,5}, colors change at ticks 2 and 5, then the cycle ends. An empty array
            // leaves totalFrames 0, ending the cycle on the first tick.
            totalFrames = colorChanges[colorChanges.Length - 1].changeInFrame;
        }
        currentFrame = 0;
        currentIndex = 0;
        if (spriteRenderer != null)
        {
            originalColor = spriteRenderer.color;
        }
    }


    void FixedUpdate()
    {
        if (spriteRenderer != null)
        {
            currentFrame++;

            if (currentIndex < colorChanges.Length && colorChanges[currentIndex].changeInFrame == currentFrame)
            {
                spriteRenderer.color = colorChanges[currentIndex].color;
                currentIndex++;
            }

            if (currentFrame >= totalFrames)
            {
                if (loop)
                {
                    currentFrame = 0;
                    currentIndex = 0;
                }
                else
                {
                    enabled = false;
                }
            }
        }
    }

    private void OnDisable()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = Color.white;
        }
    }
}
