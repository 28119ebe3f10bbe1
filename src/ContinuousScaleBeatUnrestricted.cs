/*
 * Pulses local scale between the minimum and maximum, with each half lasting timeBeat. It uses
 * unscaled time, so it keeps going while Time.timeScale is 0 or slowed. OnDisable can restore
 * resetScale and restart with a rising half.
 */
using UnityEngine;

public class ContinuousScaleBeatUnrestricted : MonoBehaviour
{
    public float maxScale;
    public float minScale;
    public float timeBeat;
    float timeCounter;
    float perc;
    public bool separateAxis;
    public Vector3 minScaleAxis = Vector3.one;
    public Vector3 maxScaleAxis = Vector3.one;
    public Vector3 resetScale = Vector3.one;
    public bool resetOnDisable;
    bool upDown = true;

    void Update()
    {
        timeCounter += Time.unscaledDeltaTime;
        // With timeBeat 0.5, the scale is halfway at 0.25 s, reaches the end at 0.5 s, and then
        // the direction flips.
        perc = timeCounter / timeBeat;
        if (perc > 1f)
        {
            perc = 1f;
        }
        if (upDown)
        {
            if (!separateAxis)
            {
                transform.localScale = Vector3.one * (Mathf.Lerp(minScale, maxScale, perc));
            }
            else
            {
                transform.localScale = Vector3.Lerp(minScaleAxis, maxScaleAxis, perc);
            }
        }
        else
        {
            if (!separateAxis)
            {
                transform.localScale = Vector3.one * (Mathf.Lerp(maxScale, minScale, perc));
            }
            else
            {
                transform.localScale = Vector3.Lerp(maxScaleAxis, minScaleAxis, perc);
            }
        }
        if (perc == 1f)
        {
            timeCounter = 0;
            upDown = !upDown;
        }
    }

    void OnDisable()
    {
        if (resetOnDisable)
        {
            upDown = true;
            timeCounter = 0f;
            // Leaves the object at resetScale rather than at minScale, so the next enable may jump
            // to minScale on its first frame.
            transform.localScale = resetScale;
        }
    }
}
