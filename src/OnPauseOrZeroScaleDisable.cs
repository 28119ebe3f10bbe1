using UnityEngine;

/// <summary>
/// Turns the listed objects off when the game pauses or time scale is zero, and back on when both
/// conditions clear. wasPaused makes it act only when the state changes, not every frame.
/// </summary>
public class OnPauseOrZeroScaleDisable : MonoBehaviour
{
	public GameObject[] stuffToDisable;

	bool wasPaused;

	void Update()
	{
		if (GeneralGameController.instance.IsPaused() || Time.timeScale == 0)
		{
			if (!wasPaused)
			{
				wasPaused = true;
				for (int i = 0; i < stuffToDisable.Length; i++)
				{
					stuffToDisable[i].SetActive(false);
				}
			}
		}
		// Objects come back only if this component was the one that hid them.
		if (!GeneralGameController.instance.IsPaused() && Time.timeScale > 0 && wasPaused)
		{
			wasPaused = false;
			for (int i = 0; i < stuffToDisable.Length; i++)
			{
				stuffToDisable[i].SetActive(true);
			}
		}
	}
}
