/*
 * Plays a timeline of moves on a target object. Each entry fires once when the time since enable
 * reaches its time, then eases the object from its current pose to the entry's position and
 * rotation. OnEnable resets the clock and the fired flags, and Update advances the clock except
 * while the game is paused.
 */
using UnityEngine;

public class OnEnableTimedMovement : MonoBehaviour
{
    public GameObject objectToMove;
    public TimedMovementInstance[] timedMovements;
    /// <summary>
    /// parented selects local position instead of world position, both when capturing the start and
    /// when moving. Rotation always uses local euler angles.
    /// </summary>
    public bool parented;

    private float timeCounter;
    private float transitionTimeCounter;

    private Vector3 oriPos;
    private Vector3 oriRot;

    private Vector3 newPos;
    private Vector3 newRot;

    private float transitionTime;
    private EaseTransition ease;
    private bool move;

    void Start()
    {
    }

    void OnEnable()
    {
        timeCounter = 0;
        transitionTimeCounter = 0;
        for (int i = 0; i < timedMovements.Length; i++)
        {
            timedMovements[i].done = false;
        }
    }

    void Update()
    {
        if (GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) return;

        timeCounter += Time.deltaTime;
        for (int i = 0; i < timedMovements.Length; i++)
        {
            // If several entries become due in the same frame, each is marked done, but the last
            // one in array order sets the move.
            if (timeCounter >= timedMovements[i].time && !timedMovements[i].done)
            {
                timedMovements[i].done = true;
                newPos = timedMovements[i].position;
                newRot = timedMovements[i].rotation;
                if (parented)
                {
                    oriPos = objectToMove.transform.localPosition;
                }
                else
                {
                    oriPos = objectToMove.transform.position;
                }

                // Starting from the current pose means an entry that fires mid-transition carries
                // on from wherever the object is.
                oriRot = objectToMove.transform.localEulerAngles;
                move = true;
                transitionTimeCounter = 0;
                transitionTime = timedMovements[i].transitionTime;
                ease = timedMovements[i].ease;
            }
        }

        if (move)
        {
            transitionTimeCounter += Time.deltaTime;
            // Example: with transitionTime 2, after 0.5 seconds time is 0.25, which is eased
            // before the lerp. Values past 1 are clamped.
            float time = transitionTimeCounter / transitionTime;
            if (time >= 1)
            {
                time = 1f;
            }

            if (parented)
            {
                objectToMove.transform.localPosition = Vector3.Lerp(oriPos, newPos, Easing.Ease(time, ease));
            }
            else
            {
                objectToMove.transform.position = Vector3.Lerp(oriPos, newPos, Easing.Ease(time, ease));
            }
            objectToMove.transform.localEulerAngles = Vector3.Lerp(oriRot, newRot, Easing.Ease(time, ease));

            if (time == 1)
            {
                move = false;
            }
        }
    }
}
