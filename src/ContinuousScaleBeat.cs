/*
 * Pulses this object's local scale between minScale and maxScale, or between the per-axis vectors
 * when separateAxis is set, with each half-beat lasting timeBeat. An optional delay is waited out
 * before pulsing starts, and OnDisable can restore resetScale and rewind the pulse.
 */
using UnityEngine;

public class ContinuousScaleBeat : MonoBehaviour
{
    public float maxScale;
    public float minScale;
    public float timeBeat;
    public float delayBetweenBeats;
    float timeCounter;
    float delayTimeCounter;
    bool cycle;
    float perc;
    public bool separateAxis;
    public Vector3 minScaleAxis = Vector3.one;
    public Vector3 maxScaleAxis = Vector3.one;
    public Vector3 resetScale = Vector3.one;
    public bool resetOnDisable;

    bool upDown = true;

    void Update()
    {
        // After the first rise-and-fall pair completes, delayBetweenBeats is set to 0, so this
        // wait happens only before the first pulse.
        if(delayBetweenBeats > 0f)
        {
            if(delayTimeCounter < delayBetweenBeats)
            {
                delayTimeCounter += Time.deltaTime;
                return;
            }
        }
        timeCounter += Time.deltaTime;
        perc = timeCounter / timeBeat;
        // Clamping to exactly 1 lets the equality test below detect the end of a half-beat.
        if (perc > 1f)
        {
            perc = 1f;
        }
        if(upDown)
        {
            if(!separateAxis)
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
            if(!cycle)
            {
                cycle = true;
            }
            else
            {
                cycle = false;
                // cycle counts half-beats: the first end sets it, and the second closes the pair
                // and turns the delay off.
                delayBetweenBeats = 0f;
            }
        }
    }

    void OnDisable()
    {
        if(resetOnDisable)
        {
            upDown = true;
            timeCounter = 0f;
            transform.localScale = resetScale;
            delayTimeCounter = 0f;
        }
    }
}
