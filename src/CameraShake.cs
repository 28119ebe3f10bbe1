/*
 * Jitters the camera around a stored rest point while shaking is on, and can stop after a set time
 * while fading the strength toward zero. activateShake sets the time, strength and fade. Update
 * calls CameraShakeEffect each frame and ends the shake with DeactivateEffects, which puts the
 * camera back on the rest point. setPosition and updateCameraPosition move that rest point, so
 * later jitter is centred on it.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float magnitude = 1f;
    public float returnMagnitude = 1f;
    public bool shakeCameraEffect;
    public float effectMultiplier;
    bool shakeFadeOff;
    Vector3 originalCamPos;
    new Camera camera;
    float stopShakingTimer;
    float stopShakingCurrentTimer;

    void Awake()
    {
        camera = GetComponent<Camera>();
    }

    void Start()
    {
        originalCamPos = new Vector3(camera.transform.position.x, camera.transform.position.y, camera.transform.position.z);
    }

    /// <summary>
    /// Moves the camera and the rest point together, so a running shake follows the new spot.
    /// </summary>
    public void setPosition(Vector3 pos){
        camera.transform.position = pos;
        originalCamPos = pos;
    }

    void Update()
    {
        if (shakeCameraEffect)
        {
            CameraShakeEffect();

            if (stopShakingTimer > 0f)
            {
                stopShakingCurrentTimer += Time.deltaTime;
                if (shakeFadeOff)
                {
                    // The lerp starts from the current, already reduced value, so the fade
                    // compounds. With 0.3 and a 1 s timer, one frame at 0.5 s halves what is left,
                    // and it reaches 0 by the end.
                    float shakePerc = stopShakingCurrentTimer / stopShakingTimer;
                    effectMultiplier = Mathf.Lerp(effectMultiplier, 0f, shakePerc);
                }
                if (stopShakingCurrentTimer >= stopShakingTimer)
                {
                    DeactivateEffects();
                    stopShakingCurrentTimer = 0f;
                    stopShakingCurrentTimer = 0f;
                }
            }
        }
    }

    public void activateShake(float time, float multiplier = 0.3f, bool fadeOff = false){
        shakeCameraEffect = true;
        stopShakingTimer = time;
        effectMultiplier = multiplier;
        shakeFadeOff = fadeOff;
    }

    /// <summary>
    /// Takes x and y from the parent but keeps this camera's own z.
    /// </summary>
    public void updateCameraPosition()
    {
        originalCamPos = new Vector3(transform.parent.transform.position.x, transform.parent.transform.position.y, transform.position.z);
    }

    void CameraShakeEffect()
    {
        // Clamping -3 into 0..1 gives 0, so x is 1 and each axis offset is a random value within
        // ±magnitude × effectMultiplier.
        float x = 1.0F - Mathf.Clamp(-3f, 0.0F, 1.0F);
        float num1 = Random.value * 2.0f - 1f;
        float num2 = Random.value * 2.0f - 1f;
        num1 *= magnitude * x * effectMultiplier;
        num2 *= magnitude * x * effectMultiplier;
        camera.transform.position = new Vector3(originalCamPos.x + num1, originalCamPos.y + num2, originalCamPos.z);
    }

    public void ActivateEffects()
    {
        shakeCameraEffect = true;
    }

    public void DeactivateEffects()
    {
        shakeCameraEffect = false;
        // The camera returns exactly to its rest point.
        camera.transform.position = originalCamPos;
    }
}
