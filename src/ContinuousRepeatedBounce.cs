/*
 * Moves this object back and forth between initialPoint and endPoint, both offset from the
 * parent's world position. It takes timeToMove each way and pauses delayBetweenMoves at each end.
 * It reads transform.parent every frame, so it needs a parent.
 */
using UnityEngine;

public class ContinuousRepeatedBounce : MonoBehaviour
{
    public Vector3 initialPoint;
    public Vector3 endPoint;
    public float timeToMove;
    public float delayBetweenMoves;
    float delayCounter;
    public bool randomTimeStart;

    float counter;
    bool forwardBackwards = true;
    void Start()
    {
        if(randomTimeStart)
        {
            // Starting part-way through the first leg staggers objects that share the same
            // settings.
            counter = Random.Range(0f, timeToMove);
        }
    }

    void Update()
    {
        if(delayCounter > 0f)
        {
            delayCounter -= Time.deltaTime;
            return;
        }

        if (forwardBackwards)
        {
            counter += Time.deltaTime;
            if (counter > timeToMove)
            {
                // Clamping to the end before turning round makes the reverse leg start exactly at
                // endPoint and last the full timeToMove.
                counter = timeToMove;
                forwardBackwards = false;
                delayCounter = delayBetweenMoves;
            }
        }
        else
        {
            counter -= Time.deltaTime;
            if (counter < 0f)
            {
                counter = 0;
                forwardBackwards = true;
                delayCounter = delayBetweenMoves;
            }
        }

        if (counter <= timeToMove)
        {
            transform.position = Vector3.Lerp(initialPoint + transform.parent.transform.position, endPoint + transform.parent.transform.position, counter / timeToMove);
        }
    }
}
