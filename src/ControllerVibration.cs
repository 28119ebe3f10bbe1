/*
 * Each time the object is enabled, asks InputBuffer to vibrate the controller once with the set
 * intensity and duration, if an InputBuffer instance exists.
 */
using UnityEngine;

public class ControllerVibration : MonoBehaviour
{
    public float intensity;
    public float duration;

    private void OnEnable()
    {
        if (InputBuffer.instance != null)
        {
            InputBuffer.instance.Vibrate(intensity, duration);
        }
    }

}
