/*
 * Dips Time.timeScale along slowdownCurve over dramaticDuration real seconds, then disables itself
 * and can destroy its object; re-enabling it replays the effect.
 */
using UnityEngine;

public class DramaticSlowdown : MonoBehaviour {
    public AnimationCurve slowdownCurve = new AnimationCurve(new Keyframe(0f,0f), new Keyframe(0.5f,1f), new Keyframe(1,0));
    public float dramaticDuration;
    public float minSlowdownScale = 0.1f;
    public float sineCurvePower = 1f;
    public bool DestroyWhenDone;

    bool inDramaticSlowdown;
    float currentTimeScale = 1f;
    float curve;
    float timeCounter;
    float percDuration;
	
    void OnEnable()
    {
        inDramaticSlowdown = true;
        timeCounter = 0f;
    }

	void Update ()
    {
        if (inDramaticSlowdown)
        {
            // Unscaled time keeps the duration in real seconds even while the slowdown is in
            // effect.
            timeCounter += Time.unscaledDeltaTime;
            percDuration = (timeCounter / dramaticDuration);
            if (percDuration > 1f)
            {
                percDuration = 1f;
            }
            curve = slowdownCurve.Evaluate(percDuration);
            // A curve value of 0 gives normal speed and 1 gives minSlowdownScale. With the default
            // curve and 0.1, the midpoint gives 1 − 1 × 0.9 = 0.1, and the end returns to 1.
            currentTimeScale = 1f - (curve * (1f - minSlowdownScale));
            Time.timeScale = currentTimeScale;

            if (percDuration == 1f)
            {
                this.enabled = false;
                if (DestroyWhenDone)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
