/*
 * Counts physics steps after being enabled and, on reaching frameToShake, asks the shared
 * CameraShakeEffect for one shake from this object's position. The shaked flag limits it to one
 * shake per enable even when disableOnFinish is false; OnEnable resets the counter and the flag to
 * re-arm it.
 */
using UnityEngine;

public class CameraShakeCall : MonoBehaviour
{
    public int frameToShake;
    public float amount;
    public int shakingFrames;
    public bool disableOnFinish = true;

    private int frameCounter;
    private bool shaked;

    private void OnEnable()
    {
        enabled = true;
        frameCounter = 0;
        shaked = false;
    }

    void FixedUpdate()
    {
        // With frameToShake 3 the shake fires on the third FixedUpdate after enabling; 0 or 1
        // fires on the first.
        frameCounter++;
        if (frameCounter >= frameToShake && !shaked)
        {
            if (CameraShakeEffect.instance != null)
            {
                CameraShakeEffect.instance.ShakeCamera(amount, shakingFrames, transform.position);
            }

            if (disableOnFinish)
            {
                enabled = false;
            }

            shaked = true;
        }
    }
}
