/*
 * On enable, stops the game timer, or starts it when stopTimer is false. It does nothing when
 * there is no GameController.
 */
using UnityEngine;

public class OnEnableStopGameTimer: MonoBehaviour
{
    public bool stopTimer = true;

    void OnEnable()
    {
        if (GameController.instance != null)
        {
            if (stopTimer)
            {
                GameController.instance.StopTimer();
            }
            else
            {
                GameController.instance.StartTimer();
            }
        }
    }
}
