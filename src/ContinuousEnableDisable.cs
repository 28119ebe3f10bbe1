/*
 * Alternates a group of objects between active and inactive. It counts physics steps rather than
 * rendered frames and freezes while the game controller reports any pause.
 */
using UnityEngine;

public class ContinuousEnableDisable : MonoBehaviour
{
    public int framesToEnable;
    public int framesToDisable;
    public GameObject[] objects;

    /// <summary>
    /// Starts false, so the first phase waits framesToEnable steps before turning the objects on.
    /// </summary>
    bool enabled;
    int frameCounter;

	void FixedUpdate ()
    {

        if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }

        // With framesToEnable 3 and framesToDisable 5, the objects turn on at step 3, turn off 5
        // steps later, and so on.
        frameCounter++;
        if (enabled)
        {
            if (frameCounter >= framesToDisable)
            {
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i].SetActive(false);
                }
                enabled = !enabled;
                frameCounter = 0;
            }
        }
        else
        {
            if(frameCounter >= framesToEnable)
            {
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i].SetActive(true);
                }
                enabled = !enabled;
                frameCounter = 0;
            }
        }
    }
}
