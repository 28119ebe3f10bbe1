/*
 * When enabled, sends the game back to its overworld through GeneralGameController, if that
 * controller exists.
 */
using UnityEngine;

public class OnEnableExitToOverworld : MonoBehaviour
{
    void OnEnable()
    {
        if (GeneralGameController.instance != null)
        {
            GeneralGameController.instance.GoToMyOverworld();
        }
    }
}
