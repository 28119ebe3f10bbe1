/*
 * Turns the camera, which must also carry a CameraFollow, once its x position passes a left or
 * right start threshold. Past a threshold it computes the horizontal angle from the followed
 * object to the camera. It then either keeps the start pitch, blends pitch and roll toward the end
 * rotation while yaw tracks that angle, or pins the end rotation once the angle passes the end
 * yaw. The left check runs first, so where both thresholds apply the right side's result is what
 * remains.
 */
using UnityEngine;

public class CameraRotateOnLimit : MonoBehaviour
{
    [Header("Left Limit")]
    public float leftLimitStart;
    public Vector3 leftRotationStart;
    public Vector3 leftRotationEnd;
    public EaseTransition leftEasing;

    [Header("Right Limit")]
    public float rightLimitStart;
    public Vector3 rightRotationStart;
    public Vector3 rightRotationEnd;
    public EaseTransition rightEasing;

    private float perc;

    private CameraFollow cameraFollow;

    private void Awake()
    {
        cameraFollow = GetComponent<CameraFollow>();
    }

    private void Update()
    {
        if (transform.position.x < leftLimitStart)
        {
            // Atan2 of the z and x offsets is converted from radians to degrees, shifted by 90 and
            // negated. A camera straight behind its target on −z (dz −5, dx 0) gives −(−90 + 90) =
            // 0, so no yaw. A followed object is needed whenever the camera is past the threshold.
            float angle = -(Mathf.Atan2(transform.position.z - cameraFollow.ObjectToFollow.transform.position.z, transform.position.x - cameraFollow.ObjectToFollow.transform.position.x) * 57.29578f + 90);

            if (angle > leftRotationEnd.y)
            {
                // While the camera is still above CameraFollow's lower x limit, only the start
                // pitch is kept and yaw and roll are zeroed.
                if (transform.position.x > cameraFollow.XLimits.x)
                {
                    transform.localEulerAngles = new Vector3(leftRotationStart.x, 0, 0);
                }
                else
                {
                    // With leftRotationEnd.y at −30 and an angle of −15, perc is 0.5 before
                    // easing, halfway between the start and end pitch and roll.
                    perc = angle / leftRotationEnd.y;
                    perc = Easing.Ease(perc, leftEasing);
                    transform.localEulerAngles = Vector3.Lerp(new Vector3(leftRotationStart.x, angle, leftRotationStart.z), new Vector3(leftRotationEnd.x, angle, leftRotationEnd.z), perc);
                }
            }
            else
            {
                transform.localEulerAngles = leftRotationEnd;
            }
        }

        if (transform.position.x > rightLimitStart)
        {
            float angle = -(Mathf.Atan2(transform.position.z - cameraFollow.ObjectToFollow.transform.position.z, transform.position.x - cameraFollow.ObjectToFollow.transform.position.x) * 57.29578f + 90);

            // This branch and the x test below mirror the left side, using the right end angle
            // and right x limit.
            if (angle < rightRotationEnd.y)
            {
                if (transform.position.x < cameraFollow.XLimits.y)
                {
                    transform.localEulerAngles = new Vector3(rightRotationStart.x, 0, 0);
                    
                }
                else
                {
                    perc = angle / rightRotationEnd.y;
                    perc = Easing.Ease(perc, rightEasing);
                    transform.localEulerAngles = Vector3.Lerp(new Vector3(rightRotationStart.x, angle, rightRotationStart.z), new Vector3(rightRotationEnd.x, angle, rightRotationEnd.z), perc);
                }
            }
            else
            {
                transform.localEulerAngles = rightRotationEnd;
            }
        }
    }
}
