/*
 * Invokes a UnityEvent on each frame the chosen button is tapped.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivateOnButtonPressEvent : MonoBehaviour
{
    public CommandButtons buttonToPress;
    public int playerIndex;
    public UnityEvent eventToRun;

    // Update is called once per frame
    void Update()
    {
        if (eventToRun != null)
        {
            // playerIndex is used only when there is more than one player and must then be a valid
            // index into buffers; with a single player buffer[0] is read instead.
            if (InputBuffer.instance.numPlayers > 1)
            {
                if (InputBuffer.instance.buffers[playerIndex][0].tapButtons.Contains(buttonToPress))
                {
                    eventToRun.Invoke();
                }
            }
            else
            {
                if (InputBuffer.instance.buffer[0].tapButtons.Contains(buttonToPress))
                {
                    eventToRun.Invoke();
                }
            }
        }
    }
}
