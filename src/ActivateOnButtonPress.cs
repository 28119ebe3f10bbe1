/*
 * On each frame the chosen button shows up as a tap, activates one list of objects and deactivates
 * another.
 */
using UnityEngine;

public class ActivateOnButtonPress : MonoBehaviour
{
    public CommandButtons buttonToPress;
    public GameObject[] stuffToActivate;
    public GameObject[] stuffToDeactivate;

    // Update is called once per frame
    void Update()
    {
        // With one player, the first entry of the single buffer is read; otherwise InputBuffer's
        // currentCombinedInput is read.
        if (InputBuffer.instance.numPlayers == 1)
        {
            if (InputBuffer.instance.buffer[0].tapButtons.Contains(buttonToPress))
            {
                DealWithIt();
            }
        }
        else
        {
            if (InputBuffer.instance.currentCombinedInput.tapButtons.Contains(buttonToPress))
            {
                DealWithIt();
            }
        }
    }

    /// <summary>
    /// Activation runs before deactivation, so an object that is in both lists ends up inactive.
    /// </summary>
    void DealWithIt()
    {
        for (int i = 0; i < stuffToActivate.Length; i++)
        {
            stuffToActivate[i].SetActive(true);
        }
        for (int i = 0; i < stuffToDeactivate.Length; i++)
        {
            stuffToDeactivate[i].SetActive(false);
        }
    }
}
