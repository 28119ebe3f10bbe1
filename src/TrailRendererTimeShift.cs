/*
 * On every enable, turns emission on for all trails and eases their time from trailTimeStart to
 * trailTimeEnd over changeTime seconds, using Easing.Ease with the chosen curve.
 */
using UnityEngine;

public class TrailRendererTimeShift : MonoBehaviour
{
    public TrailRenderer[] trails;

    public float trailTimeStart;
    public float trailTimeEnd;

    public float changeTime;

    public EaseTransition ease;

    private float timeCounter;

    private bool active;
    private float perc;

    private void OnEnable()
    {
        timeCounter = 0;
        active = true;
        for(int i = 0; i < trails.Length; i++)
        {
            trails[i].emitting = true;
        }
    }

    private void Update()
    {
        if (active)
        {
            timeCounter += Time.deltaTime;
            // The fraction of changeTime elapsed: changeTime 2 after 0.5 s gives 0.25. On the last
            // frame it can exceed 1 before the snap below.
            perc = timeCounter / changeTime;

            for(int i = 0; i < trails.Length; i++)
            {
                trails[i].time = Mathf.Lerp(trailTimeStart, trailTimeEnd, Easing.Ease(perc, ease));
            }
            
            // Snaps every trail to exactly trailTimeEnd. An end time of 0 also stops emission, and
            // updating stops until the next enable.
            if (timeCounter > changeTime)
            {
                for (int i = 0; i < trails.Length; i++)
                {
                    trails[i].time = trailTimeEnd;
                    if(trailTimeEnd == 0)
                    {
                        trails[i].emitting = false;
                    }
                }
                active = false;
            }
        }
    }
}
