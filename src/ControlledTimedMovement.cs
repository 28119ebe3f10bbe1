/*
 * Plays a list of timed moves after this object is enabled. Once the time since enable passes an
 * entry's time, the object eases from its current pose to that entry's position and local rotation
 * over its transitionTime. Each entry fires once per enable, and a later entry cuts off one still
 * running, starting from wherever the object is.
 */
using UnityEngine;
using System;

public class ControlledTimedMovement : MonoBehaviour
{
    public TimedMovementInstance[] timedMovements;
    float timeCounter;
    float transitionTimeCounter;
    Vector3 oriPos;
    Vector3 oriRot;
    Vector3 newPos;
    Vector3 newRot;
    float transitionTime;
    EaseTransition ease;
    bool move;

    public bool parented;


    void Start()
    {
    }

    void OnEnable()
    {
        timeCounter = 0;
        transitionTimeCounter = 0f;
        // Clearing done lets the whole schedule replay each time the object is re-enabled.
        for (int i = 0; i < timedMovements.Length; i++)
        {
            timedMovements[i].done = false;
        }
    }

    void Update()
    {
        timeCounter += Time.deltaTime;
        for (int i = 0; i < timedMovements.Length; i++)
        {
            // If several entries fall due on the same frame, each overwrites the target in turn,
            // so the last one in the array wins.
            if (timeCounter >= timedMovements[i].time && !timedMovements[i].done)
            {
                timedMovements[i].done = true;
                newPos = timedMovements[i].position;
                newRot = timedMovements[i].rotation;
                if (parented)
                {
                    oriPos = transform.localPosition;
                }
                else
                {
                    oriPos = transform.position;
                }
                oriRot = transform.localEulerAngles;
                move = true;
                transitionTimeCounter = 0f;
                transitionTime = timedMovements[i].transitionTime;
                ease = timedMovements[i].ease;
            }
        }
        if(move)
        {
            transitionTimeCounter += Time.deltaTime;
            // A transitionTime of 0 gives infinity, which is clamped to 1, so the move snaps in
            // one frame.
            float perc = transitionTimeCounter / transitionTime;
            if(perc >= 1f)
            {
                perc = 1f;
            }
            if (parented)
            {
                transform.localPosition = Vector3.Lerp(oriPos, newPos, Easing.Ease(perc, ease));
            }
            else
            {
                transform.position = Vector3.Lerp(oriPos, newPos, Easing.Ease(perc, ease));
            }
            transform.localEulerAngles = Vector3.Lerp(oriRot, newRot, Easing.Ease(perc, ease));
            if(perc == 1f)
            {
                move = false;
            }
        }
    }
}

/// <summary>
/// One step of the schedule: when it starts (seconds after enable), the target position and local
/// Euler rotation, how long and with which ease to get there, and whether it has fired.
/// </summary>
[Serializable()]
public class TimedMovementInstance
{
    public float time;
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
    public float transitionTime;
    public EaseTransition ease;
    public bool done;
}
