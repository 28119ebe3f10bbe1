/*
 * Applies camera settings when its object is enabled: an optional new follow target, optional
 * freeze flags and any nonzero movement limits. The camera object defaults to the one holding
 * CameraShakeEffect's instance. It can then destroy its own object at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used for dynamic changes on the camera.
/// </summary>
public class OnEnableCameraModifier : MonoBehaviour
{
    [Header("Camera")]
    public GameObject camera;

    [Header("Chance camera follow")]
    public GameObject followObject;

    [Header("Freeze camera movement")]
    public bool changeFreezes;
    public bool freezeX;
    public bool freezeY;
    public bool freezeZ;

    [Header("Change movement limits")]
    public Vector2 XLimits;
    public Vector2 YLimits;
    public Vector2 ZLimits;

    [Header("Extra options")]
    public bool destroyAfterEnable;

    void OnEnable()
    {
        if (camera == null)
        {
            // Without an assigned camera, the object holding the shake effect is used and cached
            // in the field for later enables.
            camera = CameraShakeEffect.instance.gameObject;
            if (camera == null)
            {
                return;
            }
        }

        CameraFollow cameraFollow = camera.GetComponent<CameraFollow>();
        if (cameraFollow != null && followObject != null)
        {
            // Going through SetCameraFollow applies the usual multiplayer redirection to a player
            // target.
            cameraFollow.SetCameraFollow(followObject);
        }

        // Freezes are copied only when changeFreezes is set, so the default all-false values don't
        // unfreeze axes by accident.
        if (cameraFollow != null && changeFreezes)
        {
            cameraFollow.freezeX = freezeX;
            cameraFollow.freezeY = freezeY;
            cameraFollow.freezeZ = freezeZ;
        }

        LimitMovement limitMovement = camera.GetComponent<LimitMovement>();
        if (limitMovement != null)
        {
            // A zero vector means the existing limit is kept, so a limit of exactly (0, 0) can't
            // be set through this component.
            if (XLimits != Vector2.zero)
            {
                limitMovement.XLimits = XLimits;
            }
            if (YLimits != Vector2.zero)
            {
                limitMovement.YLimits = YLimits;
            }
            if (ZLimits != Vector2.zero)
            {
                limitMovement.ZLimits = ZLimits;
            }
        }

        if (destroyAfterEnable)
        {
            // Destruction waits until the end of the frame, after the settings above have been
            // applied.
            StartCoroutine(DestroyThis());
        }
    }

    IEnumerator DestroyThis()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

}
