/*
 * Eases the Light on this object from its current intensity to a random target over a random
 * duration. When that duration ends it starts a new segment from wherever the intensity landed, so
 * the flicker never stops.
 */
using UnityEngine;


public class LightFlickering : MonoBehaviour
{

    Light light;
    public float minIntensity;
    public float maxIntensity;

    float startIntensity;
    float targetIntensity;

    float flickerTime;
    public float maxFlicker = 2f;
    public float minFlicker = 0.2f;
    float flickerTimeCounter;

    public EaseTransition ease;

    // Use this for initialization
    void Start()
    {
        light = GetComponent<Light>();
        Flicker();
    }

    /// <summary>
    /// Each segment starts from the live intensity, so there is no jump between segments. The
    /// target is drawn from [minIntensity, maxIntensity] and the duration from [minFlicker,
    /// maxFlicker].
    /// </summary>
    void Flicker()
    {
        startIntensity = light.intensity;
        targetIntensity = Random.Range(minIntensity, maxIntensity);
        flickerTime = Random.Range(minFlicker, maxFlicker);
        flickerTimeCounter = 0;

        int rand = Random.Range(0, 6);
    }

    private void Update()
    {
        flickerTimeCounter += Time.deltaTime;

        // With flickerTime 0.5 and 0.25 s elapsed, percent is 0.5 before easing. Mathf.Lerp clamps
        // its t to [0, 1], so overshoot on the last frame settles on the target.
        float percent = flickerTimeCounter/flickerTime;
        percent = Easing.Ease(percent, ease);
        light.intensity = Mathf.Lerp(startIntensity, targetIntensity, percent);


        if(flickerTimeCounter >= flickerTime)
        {
            Flicker();
        }
            
    }
}
