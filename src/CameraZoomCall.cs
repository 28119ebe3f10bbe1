/*
 * Each time it is enabled, starts a zoom on the shared CameraFollow over transitionTime seconds.
 * With resetZoom it returns to the original field of view; otherwise targetZoom is passed as the
 * amount subtracted from the original.
 */
using UnityEngine;

public class CameraZoomCall : MonoBehaviour
{
    public float transitionTime = 1;
    public bool resetZoom;
    public float targetZoom;
    public EaseTransition transitionType;

    private void OnEnable()
    {
        if (resetZoom)
        {
            CameraFollow.instance.ResetZoom(transitionTime, transitionType);
        }
        else
        {
            CameraFollow.instance.SetZoom(targetZoom, transitionTime, transitionType);
        }
    }
}
