/*
 * Pulses a sprite back and forth between startColor and endColor, each leg eased and lasting
 * timeToChange seconds, and restores startColor when disabled.
 */
using UnityEngine;

public class SpriteTimedColorBeat : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Color startColor;
    public Color endColor;

    bool upDown = true;
    public float timeToChange;
    public EaseTransition easeTransition;
    float timeCounter;

    void Awake()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = this.GetComponent<SpriteRenderer>();
        }
    }
    void Update()
    {
        if (spriteRenderer == null) return;

        timeCounter += Time.deltaTime;
        // On the last frame of a leg the ratio can pass 1, and Color.Lerp clamps the eased value
        // to 0..1.
        if (upDown)
            spriteRenderer.color = Color.Lerp(startColor, endColor, Easing.Ease(timeCounter / timeToChange, easeTransition));
        else
            spriteRenderer.color = Color.Lerp(endColor, startColor, Easing.Ease(timeCounter / timeToChange, easeTransition));


        // The direction flips only once a leg is exceeded, and the counter restarts at zero,
        // dropping the overshoot.
        if (timeCounter > timeToChange)
        {
            upDown = !upDown;
            timeCounter = 0;
        }
    }

    void OnDisable()
    {
        if (spriteRenderer != null)
            spriteRenderer.color = startColor;
    }
}
