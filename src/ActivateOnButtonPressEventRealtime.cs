/*
 * Invokes a UnityEvent on each frame the chosen button is tapped, reading InputBuffer's
 * currentInput rather than a buffered entry.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivateOnButtonPressEventRealtime : MonoBehaviour
{
    public CommandButtons buttonToPress;
    public UnityEvent eventToRun;

    // Update is called once per frame
    void Update()
    {
        if (eventToRun != null)
        {
            if (InputBuffer.instance.currentInput.tapButtons.Contains(buttonToPress))
            {
                eventToRun.Invoke();
            }
        }
    }
}
