/*
 * Narrows the camera's field of view by 20 degrees times effectMultiplier while the zoom runs, and
 * restores the value read at Start when it ends. ActivateEffects sets the duration, strength and
 * fade, and Update counts the time and calls DeactivateEffects once the duration is reached.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    float maxZoom = 20f;
    new Camera camera;
    float originalFieldOfView;
    public float effectMultiplier = 1f;
    bool zoomCameraEffect;
    bool shakeFadeOff;
    float stopZoomTimer;
    float stopZoomCurrentTimer;

    void Awake()
    {
        camera = GetComponent<Camera>();
    }

    void Start()
    {
        originalFieldOfView = camera.fieldOfView;
    }

    void Update()
    {
        if (zoomCameraEffect)
        {
            // A duration of 0 or less skips the timer, so the zoom stays until DeactivateEffects
            // is called.
            if (stopZoomTimer > 0f)
            {
                stopZoomCurrentTimer += Time.deltaTime;
                if (shakeFadeOff)
                {
                    float zoomPerc = stopZoomCurrentTimer / stopZoomTimer;
                    effectMultiplier = Mathf.Lerp(effectMultiplier, 0f, zoomPerc);
                }
                if (stopZoomCurrentTimer >= stopZoomTimer)
                {
                    DeactivateEffects();
                    stopZoomCurrentTimer = 0f;
                    return;
                }
            }
            // This runs only while the effect is still active, so the restored field of view is kept.
            ZoomCamera();
        }
    }

    void ZoomCamera()
    {
        // For example, an original 60 with multiplier 0.3 gives 60 − 20 × 0.3 = 54.
        float maxZoomInstance = (maxZoom * effectMultiplier);
        camera.fieldOfView = (originalFieldOfView - maxZoomInstance);
    }

    public void ActivateEffects(float time, float multiplier = 0.3f, bool fadeOff = false)
    {
        zoomCameraEffect = true;
        stopZoomTimer = time;
        effectMultiplier = multiplier;
        shakeFadeOff = fadeOff;
    }

    public void DeactivateEffects()
    {
        zoomCameraEffect = false;
        camera.fieldOfView = originalFieldOfView;
    }
}
