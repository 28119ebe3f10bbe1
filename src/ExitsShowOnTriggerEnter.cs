/*
 * Shows the left and/or right exit markers through GeneralUI while a Player is inside this
 * trigger, and hides them when it leaves. The Player component must be on the entering collider's
 * own object, not on a parent.
 */
using UnityEngine;

public class ExitsShowOnTriggerEnter : MonoBehaviour
{
    public bool showLeft;
    public bool showRight;

    void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if(player)
        {
            if (showLeft)
            {
                GeneralUI.instance.ShowExitLeft();
            }
            if(showRight)
            {
                GeneralUI.instance.ShowExitRight();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (player)
        {
            if (showLeft)
            {
                GeneralUI.instance.HideExitLeft();
            }
            if (showRight)
            {
                GeneralUI.instance.HideExitRight();
            }
        }
    }
}
