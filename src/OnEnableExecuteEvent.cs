/*
 * Invokes the UnityEvent configured in the inspector every time this component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableExecuteEvent : MonoBehaviour
{
    public UnityEvent EventToExecute;
    private void OnEnable()
    {
        EventToExecute.Invoke();
    }
}
