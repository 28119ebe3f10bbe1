/*
 * Each frame it polls the input held by InputBuffer.instance for presses of UISubmit, UICancel and
 * Start, and invokes the matching UnityEvent. InputBuffer.instance must exist before the first
 * Update.
 */
using UnityEngine;
using UnityEngine.Events;

public class GlobalEvents : MonoBehaviour
{
    public UnityEvent ConfirmButtonEvent;
    public UnityEvent CancelButtonEvent;
    public UnityEvent StartButtonEvent;


    private void Update()
    {
        // GetButtonDown is true only on the frame a press begins. The three checks are
        // independent, so more than one event can fire in the same frame.
        if(InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit") && ConfirmButtonEvent != null)
        {
            ConfirmButtonEvent.Invoke();
        }

        if (InputBuffer.instance.rewiredInput.GetButtonDown("UICancel") && CancelButtonEvent != null)
        {
            CancelButtonEvent.Invoke();
        }

        if (InputBuffer.instance.rewiredInput.GetButtonDown("Start") && StartButtonEvent != null)
        {
            StartButtonEvent.Invoke();
        }
    }
}
