/*
 * Eases this transform's local scale from initialScale to finalScale after delay, always counting
 * Time.unscaledDeltaTime so it progresses even at Time.timeScale 0. The first frame past delay
 * plus timeTaken snaps to finalScale and can disable the component; OnEnable and setScale restart
 * the timer.
 */
using UnityEngine;

public class TimedScaleUnrestricted : MonoBehaviour {
    public float timeTaken;
    public float delay;
    public bool setInitialScaleOnActivate = true;
    public Vector3 initialScale;
    public Vector3 finalScale;
    public EaseTransition ease;
    public bool active;

    public bool disableOnComplete;

    float timer;

    void Update()
    {
        if (active)
        {
            timer += Time.unscaledDeltaTime;

            if (timer > delay)
            {
                if (timer - delay >= timeTaken)
                {
                    active = false;
                    this.transform.localScale = finalScale;

                    if (disableOnComplete)
                        this.enabled = false;
                    return;
                }

                float tempT = (timer - delay) / timeTaken;

                tempT = Easing.Ease(tempT, ease);

                // Eased values of 1 or more multiply finalScale, so an overshooting curve can grow
                // past it where Vector3.Lerp would clamp at finalScale.
                if (tempT < 1)
                    this.transform.localScale = Vector3.Lerp(initialScale, finalScale, tempT);
                else
                    this.transform.localScale = finalScale * tempT;
            }
        }
    }

    void OnEnable()
    {
        timer = 0;
        if (setInitialScaleOnActivate)
            this.transform.localScale = initialScale;
        active = true;
    }

    public void setScale(Vector3 scale)
    {
        initialScale = scale;
        active = true;
        timer = 0;
    }
}
