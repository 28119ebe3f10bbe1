/*
 * One-shot fade. After delay seconds, the sprite goes from startColor to endColor over
 * timeToChange seconds, then snaps to endColor. By default it then disables the component and
 * deactivates the object. OnEnable resets both counters, so each activation replays the fade.
 */
using UnityEngine;

public class SpriteTimedColorChange : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public Color startColor;
    public Color endColor;
    public bool disableOnFinish = true;
    public bool deenableOnFinish = true;
    public float delay;
    public float timeToChange;
    public EaseTransition easeTransition;

    float delayTimeCounter;
    float timeCounter;

    void Awake()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = this.GetComponent<SpriteRenderer>();
        }
    }

    void OnEnable()
    {
        delayTimeCounter = delay;
        timeCounter = 0f;
    }

    void Update ()
    {
        // The color is untouched during the delay, so the sprite keeps whatever color it already
        // had.
        if(delayTimeCounter > 0)
        {
            delayTimeCounter -= Time.deltaTime;
            return;
        }

        timeCounter += Time.deltaTime;
        spriteRenderer.color = Color.Lerp(startColor, endColor, Easing.Ease(timeCounter / timeToChange, easeTransition));

        if (timeCounter > timeToChange)
        {
            // With both flags off, this reset makes the fade begin again from startColor on the
            // next frame.
            timeCounter = 0;
            spriteRenderer.color = endColor;

            if (deenableOnFinish)
                this.enabled = false;

            if (disableOnFinish)
                this.gameObject.SetActive(false);
        }
    }
}
