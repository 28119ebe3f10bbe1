/*
 * While active, it adds direction times a cosine value to localPosition every frame. The wave's
 * rate and height grow linearly at periodIncrease and amplitudeIncrease per second. OnEnable
 * restarts the phase and restores the initial multipliers.
 */
using UnityEngine;

public class MoveOnAWave : MonoBehaviour
{
    public Vector3 direction;

    public float periodInitial = 1;
    public float periodIncrease;
    float periodMultiplier;

    public float amplitudeInitial = 1;
    public float amplitudeIncrease;
    float amplitudeMultiplier;
    public float generalMultiplier = 1f;

    public float time;
    public float sine;
    public bool active = true;

    private void OnEnable()
    {
        time = 0;
        periodMultiplier = periodInitial;
        amplitudeMultiplier = amplitudeInitial;
    }

    void Update ()
    {
        if(active)
        {
            // periodMultiplier acts as cycles per second, because the phase below is time times
            // 2π. At 1, the cosine completes one cycle each second.
            time += Time.deltaTime * periodMultiplier;
            sine = Mathf.Cos(time * 3.1415927f * 2) * amplitudeMultiplier * generalMultiplier;
            periodMultiplier += periodIncrease * Time.deltaTime;
            amplitudeMultiplier += amplitudeIncrease * Time.deltaTime;

            // The offset is added rather than assigned, so position accumulates over frames. The
            // per-frame step is sine, which is not scaled by Time.deltaTime.
            transform.localPosition = transform.localPosition + (direction * sine);
        }
	}
}
