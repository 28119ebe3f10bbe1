/*
 * Shakes a camera object by rotating it to random angles whose size falls off linearly over a
 * given number of physics steps, then resets its rotation to identity. ShakeCamera only records
 * the parameters and starts the run, and FixedUpdate calls Shake every perFrameShake steps. The
 * instance is registered only when a camera object is assigned.
 */
using UnityEngine;

public class CameraShakeEffect : MonoBehaviour
{
    public static CameraShakeEffect instance;
    public GameObject camera;
    public float shakeAmount;
    public float shakeFrames;
    private float shakePercentage;
    private float startAmount;
    private float frameCounter;
    private bool isRunning;

    public bool smooth = false;
    public float smoothAmount = 5;
    public int perFrameShake = 1;

    public Vector2 rangeToActivate;
    private int perFrameCount;

    void Awake()
    {
        if (camera != null)
        {
            instance = this;
        }
    }

    public void ShakeCamera(float amount, float durationFrames, Vector3 source)
    {
        float dist = Vector3.Distance(source, transform.position);

        // Sources farther than rangeToActivate.y from this object are ignored and leave any
        // running shake unchanged.
        if (dist > rangeToActivate.y)
        {
            return;
        }

        shakeAmount = amount;
        startAmount = shakeAmount;
        shakeFrames = durationFrames;
        frameCounter = durationFrames;

        // Zero makes the next FixedUpdate shake at once, because the decrement takes the count
        // below zero.
        perFrameCount = 0;
        isRunning = true;
    }

    void FixedUpdate()
    {
        if (isRunning)
        {
            perFrameCount--;
            if (perFrameCount <= 0)
            {
                Shake();
                perFrameCount = perFrameShake;
            }
        }
    }

    void Shake()
    {
        // Each shake uses up perFrameShake frames of the duration, so the shakes are spaced out
        // but the total length stays durationFrames physics steps.
        frameCounter -= perFrameShake;
        // The vector is built before the amount is reduced, so the first shake uses the full
        // amount; z is zeroed so the rotation has no roll.
        Vector3 shakeVector = Random.insideUnitSphere * shakeAmount;
        shakeVector.z = 0;
        shakePercentage = frameCounter / shakeFrames;
        // Linear decay: amount 2 over 10 frames with perFrameShake 1 gives shake sizes 2, 1.8, 1.6
        // down to 0.2, after which the rotation is reset.
        shakeAmount = startAmount * shakePercentage;

        if (smooth)
        {
            // Smooth mode blends from this object's local rotation toward the shake rotation by
            // Time.deltaTime × smoothAmount instead of jumping to it.
            camera.transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(shakeVector), Time.deltaTime * smoothAmount);
        }
        else
        {
            camera.transform.localRotation = Quaternion.Euler(shakeVector);
        }

        if (frameCounter <= 0)
        {
            camera.transform.localRotation = Quaternion.identity;
            isRunning = false;
        }
    }
}
