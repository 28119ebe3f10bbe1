/*
 * Ping-pongs a light's intensity between startIntensity and endIntensity. Each leg takes
 * timeToChange seconds and is shaped by the easing curve. If no light is assigned, Awake uses the
 * Light on the same object.
 */
using UnityEngine;

public class LightLoopedTimedIntensity : MonoBehaviour
{
    public Light light;
    public float startIntensity;
    public float endIntensity;
    public float timeToChange;
    public EaseTransition easeTransition;

    float timeCounter;

    bool upDown = true;

    void Awake()
    {
        if (light == null)
            light = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;
        if (upDown)
        {
            light.intensity = Mathf.Lerp(startIntensity, endIntensity, Easing.Ease(timeCounter / timeToChange, easeTransition));
        }
        else
        {
            light.intensity = Mathf.Lerp(endIntensity, startIntensity, Easing.Ease(timeCounter / timeToChange, easeTransition));
        }
        // The check uses >, so a leg ends on the first frame after timeToChange is passed. The
        // overshoot is dropped when the timer resets to 0, so each leg runs slightly longer than
        // timeToChange.
        if(timeCounter > timeToChange)
        {
            timeCounter = 0;
            // Flipping upDown swaps the Lerp ends, so the next leg runs back toward the value it
            // started from.
            upDown = !upDown;
        }
    }
}
