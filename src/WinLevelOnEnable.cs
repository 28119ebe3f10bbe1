using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the victory sequence each time this object is enabled, after an optional delay and once
/// no pause is active.
/// </summary>
public class WinLevelOnEnable : MonoBehaviour
{
    // variable to set if there will be a delay while showing the victory or not
    public float delay;

	private void OnEnable()
	{
		StartCoroutine(WinLevel());
    }

    private IEnumerator WinLevel()
    {
        // Scaled-time wait, so the delay does not advance while the time scale is zero.
        yield return new WaitForSeconds(delay);

        //make sure everything in our game isn't paused
        if (GeneralGameController.instance != null) {
            // Polls every tenth of a second until all three pause states are cleared.
            while (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
                yield return new WaitForSeconds(0.1f);
        }
        // Passes the configured next scene on to the victory handling.
        GeneralGameController.instance.Victory(nextScene);
    }

    public string nextScene;
}
