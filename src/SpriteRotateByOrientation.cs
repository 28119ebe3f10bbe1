/*
 * Turns the object about z to point along its latest movement in the world XY plane, checked each
 * physics step.
 */
using UnityEngine;

public class SpriteRotateByOrientation : MonoBehaviour
{
    private float prevPosX;
    private float prevPosY;
    private float angle;

    private void OnEnable()
    {
        prevPosX = transform.position.x;
        prevPosY = transform.position.y;
        angle = 0;
    }

    private void FixedUpdate()
    {
        if(transform.position.x != prevPosX || transform.position.y != prevPosY)
        {
            // Atan2 of the step's displacement, in degrees: moving straight up gives 90 and moving
            // left gives 180. While the object is still, the last angle is kept.
            angle = Mathf.Atan2(transform.position.y - prevPosY, transform.position.x - prevPosX) * Mathf.Rad2Deg;
            prevPosX = transform.position.x;
            prevPosY = transform.position.y;
            transform.localEulerAngles = new Vector3(0, 0, angle);
        }
    }
}
