/*
 * Invokes the configured UnityEvent each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableCallEvent : MonoBehaviour
{
    public UnityEvent eventToRun;

    void OnEnable()
    {
        eventToRun.Invoke();
    }
}
