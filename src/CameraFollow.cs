/*
 * Moves this camera toward a followed object each frame and animates the field of view of a set of
 * cameras. Update runs CameraFix first, then counts down any temporary follow target, then
 * advances a running zoom. SetCameraFollow is the single way the target changes, and it swaps a
 * player target for the CameraMorePlayers object when multiplayer players exist. SetZoom and
 * ResetZoom only record the start, target and duration; FixZoom then applies them frame by frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    public GameObject ObjectToFollow;

    public bool freezeX;
    public bool freezeY;
    public bool freezeZ;

    public float offsetScale;
    public Vector3 followOffset;

    /// <summary>
    /// Not read in this class; CameraRotateOnLimit compares the camera's x position against these
    /// bounds.
    /// </summary>
    public Vector2 XLimits;

    private GameObject prevFollowing;
    public bool tempFollow;
    public int tempFollowFrames;

    public float zoom;
    private EaseTransition zoomTransition;
    private bool zooming;
    /// <summary>
    /// First camera's field of view, captured in Awake; SetZoom targets are offsets from it and
    /// ResetZoom returns to it.
    /// </summary>
    private float originalZoom;

    private float currentZoom;
    private float targetZoom;
    private float zoomTransitionTime;
    private float zoomTransitionTimeCounter;
    private float perc;

    /// <summary>
    /// All cameras get the same field of view, but element 0 supplies both the original and the
    /// starting value of each zoom, so SetZoom and ResetZoom need at least one entry.
    /// </summary>
    public Camera[] Cameras;

    const float moveMagic = 1.8f;

    private void Awake()
    {
        instance = this;
        if (Cameras.Length > 0)
        {
            originalZoom = Cameras[0].fieldOfView;
        }
    }

    void Start()
    {
        SetCameraFollow(ObjectToFollow);
    }

    void Update()
    {
        CameraFix();

        if (tempFollow)
        {
            // Counts Update calls, not seconds: with frames = 3 the previous target is restored on
            // the third Update after TemporaryFollow.
            tempFollowFrames--;

            if (tempFollowFrames <= 0)
            {
                // Goes through SetCameraFollow again, so a restored player target is redirected to
                // the multi-player object as usual.
                SetCameraFollow(prevFollowing);
                prevFollowing = null;
                tempFollow = false;
            }
        }

        if (zooming)
        {
            FixZoom();
        }
    }

    void CameraFix()
    {
        float xPos = transform.position.x;
        float yPos = transform.position.y;
        float zPos = transform.position.z;

        // Only try locking axis if there is something to follow
        // Otherwise, let the camera be free to stay where it islast
        if (ObjectToFollow != null)
        {
            if (!freezeX)
            {
                xPos = ObjectToFollow.transform.position.x + followOffset.x;
            }
            if (!freezeY)
            {
                yPos = ObjectToFollow.transform.position.y + followOffset.y;
            }
            if (!freezeZ)
            {
                zPos = ObjectToFollow.transform.position.z + followOffset.z;
            }
        }

        // Example lerp factor: unscaledDeltaTime 0.016 and offsetScale 3 give 0.016 × 3 / 1.8 ≈
        // 0.027, so the camera covers about 2.7% of the remaining gap this frame. Unscaled time
        // keeps the camera following while Time.timeScale is 0 or reduced.
        transform.position = Vector3.Lerp(transform.position,
                                         new Vector3(xPos, yPos, zPos),
                                         Time.unscaledDeltaTime * offsetScale / moveMagic);
    }

    public void TemporaryFollow(GameObject gameObject, int frames, bool breakLimits = false)
    {
        // Calling this during another temporary follow stores that temporary target as the one to
        // restore.
        prevFollowing = ObjectToFollow;
        SetCameraFollow(gameObject);
        tempFollowFrames = frames;
        tempFollow = true;
    }

    void FixZoom()
    {
        zoomTransitionTimeCounter -= Time.unscaledDeltaTime;

        // Progress runs from 0 to 1 as the counter falls: transitionTime 2 with 0.5 s elapsed
        // leaves 1.5, so perc = 1 − 0.75 = 0.25 before easing.
        perc = 1f - (zoomTransitionTimeCounter / zoomTransitionTime);
        perc = Easing.Ease(perc, zoomTransition);
        for (int i = 0; i < Cameras.Length; i++)
        {
            Cameras[i].fieldOfView = Mathf.Lerp(currentZoom, targetZoom, perc);
        }

        // The counter is checked only after the frame's value is applied, so the last frame uses a
        // progress of 1 or more.
        if (zoomTransitionTimeCounter <= 0)
        {
            zooming = false;
        }
    }

    public void SetCameraFollow(GameObject obj)
    {
        ObjectToFollow = obj;
        // A null target leaves ObjectToFollow null, and CameraFix then holds the camera where it
        // is.
        if (obj == null)
        {
            return;
        }

        // A Player target is replaced only when the multiplayer controller and CameraMorePlayers
        // both exist and at least one player is registered.
        if (obj.GetComponent<Player>() != null &&
            MultiplayerController.instance != null &&
            MultiplayerController.instance.players.Count > 0 &&
            CameraMorePlayers.instance != null) {
            ObjectToFollow = CameraMorePlayers.instance.gameObject;
        }
    }

    public void SetZoom(float zoomAmount, float transitionTime, EaseTransition easing)
    {
        zooming = true;
        // Starting from the current field of view lets a new zoom take over smoothly from one that
        // is still running.
        currentZoom = Cameras[0].fieldOfView;
        // Positive amounts narrow the view: originalZoom 60 and zoomAmount 10 give a target of 50.
        targetZoom = originalZoom - zoomAmount;
        zoomTransitionTime = transitionTime;
        zoomTransitionTimeCounter = transitionTime;
        zoomTransition = easing;

        // When the camera follows the multi-player object, that object receives the same amount
        // through CompensateCamera.
        if (CameraMorePlayers.instance != null && ObjectToFollow == CameraMorePlayers.instance.gameObject)
        {
            if (CameraMorePlayers.instance != null)
            {
                CameraMorePlayers.instance.CompensateCamera(zoomAmount);
            }
        }
    }

    public void ResetZoom(float transitionTime, EaseTransition easing)
    {
        zooming = true;
        currentZoom = Cameras[0].fieldOfView;
        targetZoom = originalZoom;
        zoomTransitionTime = transitionTime;
        zoomTransitionTimeCounter = transitionTime;
        zoomTransition = easing;
    }

    public void TemporaryZoom(float zoomAmount, float time)
    {

    }
}
