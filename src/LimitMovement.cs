using UnityEngine;

public class LimitMovement : MonoBehaviour
{
    // XLimits, YLimits and ZLimits use the x value as the minimum and
    // the y value as the maximum. if we have a vector2.zero then no
    // limits are set in that axis
    public Vector2 XLimits;
    public Vector2 YLimits;
    public Vector2 ZLimits;

    /// <summary>
    /// LateUpdate clamps after other scripts' Update movement in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        // An axis with limits (0,0) is never clamped, so it cannot be pinned at zero.
        if (XLimits != Vector2.zero)
        {
            // Clamps world position. Min is applied before max, so if min exceeds max the max
            // wins, e.g. limits (5,3) with x 4 ends at 3.
            if (transform.position.x < XLimits.x)
            {
                transform.position = new Vector3(XLimits.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > XLimits.y)
            {
                transform.position = new Vector3(XLimits.y, transform.position.y, transform.position.z);
            }
        }

        if (YLimits != Vector2.zero)
        {
            if (transform.position.y < YLimits.x)
            {
                transform.position = new Vector3(transform.position.x, YLimits.x, transform.position.z);
            }
            if (transform.position.y > YLimits.y)
            {
                transform.position = new Vector3(transform.position.x, YLimits.y, transform.position.z);
            }
        }

        if (ZLimits != Vector2.zero)
        {
            if (transform.position.z < ZLimits.x)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, ZLimits.x);
            }
            if (transform.position.z > ZLimits.y)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, ZLimits.y);
            }
        }
    }
}
