/*
 * Scales target, or this transform when target is null, from initialScale to finalScale. Progress
 * starts after a delay and is eased over timeTaken seconds, in scaled or unscaled time. OnEnable
 * restarts the timer and can snap to initialScale; setScale restarts from a new start scale;
 * clearing active pauses the timer.
 */
using UnityEngine;

public class TimedScale : MonoBehaviour
{
    public Transform target;
    public float timeTaken;
    public float delay;
    public bool setInitialScaleOnActivate = true;
    public Vector3 initialScale;
    public Vector3 finalScale;
    public EaseTransition ease;
    public bool active;

    public bool disableOnComplete;

    float timer;

    public bool onUpdate;
    public bool onFixedUpdate;
    public bool unscaledTime;

    void Update()
    {
        if (active)
        {
            if (unscaledTime)
                timer += Time.unscaledDeltaTime;
            else
                timer += Time.deltaTime;

            // The timer includes the delay, so nothing touches the scale until the delay has
            // passed.
            if (timer > delay)
            {
                if (timer - delay >= timeTaken)
                {
                    active = false;

                    if (target == null)
                        this.transform.localScale = finalScale;
                    else
                        target.localScale = finalScale;

                    if (disableOnComplete)
                        this.enabled = false;
                    return;
                }

                // Example: delay 0.5, timeTaken 1 and timer 1.0 give 0.5 before easing.
                float tempT = (timer - delay) / timeTaken;

                tempT = Easing.Ease(tempT, ease);

                // Vector3.Lerp clamps to 0..1, so an eased value of 1 or more is applied as a
                // multiple of finalScale instead; 1.1 with a final scale of (1,1,1) gives 1.1. A
                // negative eased value stays clamped at initialScale.
                if (tempT < 1)
                {
                    if (target == null)
                        this.transform.localScale = Vector3.Lerp(initialScale, finalScale, tempT);
                    else
                        target.localScale = Vector3.Lerp(initialScale, finalScale, tempT);
                }
                else
                {
                    if (target == null)
                        this.transform.localScale = finalScale * tempT;
                    else
                        target.localScale = finalScale * tempT;
                }
            }
        }
    }

    void OnEnable()
    {
        timer = 0;
        if (setInitialScaleOnActivate)
        {
            if (target == null)
                this.transform.localScale = initialScale;
            else
                target.localScale = initialScale;
        }
        active = true;
    }

    public void setScale(Vector3 scale)
    {
        initialScale = scale;
        active = true;
        timer = 0;
    }
}
