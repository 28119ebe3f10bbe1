/*
 * Eases a light once from startIntensity to endIntensity over timeToChange seconds, then disables
 * itself. The timer is never reset, so re-enabling only reapplies the end value for a frame before
 * disabling again.
 */
using UnityEngine;

public class LightTimedIntensity : MonoBehaviour
{
    public Light light;
    public float startIntensity;
    public float endIntensity;
    public float timeToChange;
    public EaseTransition easeTransition;

    float timeCounter;

    void Awake()
    {
        if (light == null)
            light = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;
        light.intensity = Mathf.Lerp(startIntensity, endIntensity, Easing.Ease(timeCounter / timeToChange, easeTransition));
        // Mathf.Lerp clamps t, so the last frame before disabling leaves the light at
        // endIntensity.
        if (timeCounter > timeToChange)
        {
            enabled = false;
        }
    }
}
