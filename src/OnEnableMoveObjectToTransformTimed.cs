/*
 * Once enabled, this moves an object in a straight line from where it stood at enable time to the
 * reference transform's current position, over timeToMove seconds after an optional delay. When
 * the move ends, it either destroys its own GameObject or disables itself.
 */
using UnityEngine;

public class OnEnableMoveObjectToTransformTimed : MonoBehaviour
{
    public GameObject gameObjectToMove;
    public Transform transformLocation;
    
    private Vector3 originalPos;
    public float timeToMove;
    public float delay;
    public bool parented = false;
    public bool destroyOnComplete;

    private float timeCounter;
    private float delayTimeCounter;
    private float perc;

    void OnEnable()
    {
        // The start point is recaptured on each enable, so re-enabling starts a fresh move from
        // wherever the object is now.
        originalPos = gameObjectToMove.transform.position;
        timeCounter = 0f;
        delayTimeCounter = 0f;
    }

    private void Update()
    {
        if (delay > 0 && delayTimeCounter < delay)
        {
            delayTimeCounter += Time.deltaTime;
            return;
        }

        timeCounter += Time.deltaTime;
        perc = timeCounter / timeToMove;
        // Clamping stops the Lerp at the target. For example, with timeToMove 2, perc is 0.25
        // after 0.5 s and 1 from 2 s onward.
        perc = perc >= 1 ? 1 : perc;
        gameObjectToMove.transform.position = Vector3.Lerp(originalPos, transformLocation.position, perc);

        // The exact comparison works because the line above sets perc to exactly 1 once time runs
        // out.
        if(perc == 1)
        {
            if(destroyOnComplete)
            {
                // This destroys the GameObject holding this component, not gameObjectToMove,
                // unless they are the same object.
                Destroy(gameObject);
            }
            else
            {
                enabled = false;
            }
        }
    }
}
