/*
 * Slides this object from initialPoint to endPoint over timeToMove, holds for delayBetweenMoves,
 * then restarts from initialPoint; both points are relative to the parent's world position.
 */
using UnityEngine;

public class ContinuousRepeatedMovement : MonoBehaviour
{
    public Vector3 initialPoint;
    public Vector3 endPoint;
    public float timeToMove;
    public float delayBetweenMoves;


    float counter;

    void Update()
    {
        counter += Time.deltaTime;
        if (counter <= timeToMove)
        {
            transform.position = Vector3.Lerp(initialPoint + transform.parent.transform.position, endPoint + transform.parent.transform.position, counter / timeToMove);
        }
        else if (counter > timeToMove && counter <= (timeToMove+ delayBetweenMoves))
        {
            //do nothing
        }
        else
        {
            // With timeToMove 2 and delay 1, it moves for 2 s, holds until 3 s, then jumps back
            // the frame after.
            counter = 0;
        }
    }
}
