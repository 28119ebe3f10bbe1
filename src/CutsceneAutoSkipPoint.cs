using UnityEngine;

/// <summary>
/// Checks whether this point of a cutscene was already reached, so replays can jump past it.
/// </summary>
public class CutsceneAutoSkipPoint : MonoBehaviour {
	public int skipIndex;
	[Space(10)]
	public GameObject[] stuffToActivateOnFirst;
	public GameObject[] stuffToDeactivateOnFirst;
	[Space(10)]
	public GameObject[] stuffToActivateOnSkip;
	public GameObject[] stuffToDeactivateOnSkip;

	private void OnEnable() {
		// Skipping requires the option to be on and the saved index to be at least skipIndex.
		if (OptionsController.instance.skipSeenCutscenes && WorldDatabase.instance != null && skipIndex <= WorldDatabase.instance.GetCutsceneSkipIndex()) {
			for (int i = 0; i < stuffToDeactivateOnSkip.Length; i++) {
				stuffToDeactivateOnSkip[i].SetActive(false);
			}
			for (int i = 0; i < stuffToActivateOnSkip.Length; i++) {
				stuffToActivateOnSkip[i].SetActive(true);
			}
		}
		else {
			if (WorldDatabase.instance != null) {
				// A first viewing records this point as the new furthest skip index.
				WorldDatabase.instance.SetCutsceneSkipIndex(skipIndex);
			}
			for (int i = 0; i < stuffToDeactivateOnFirst.Length; i++) {
				stuffToDeactivateOnFirst[i].SetActive(false);
			}
			for (int i = 0; i < stuffToActivateOnFirst.Length; i++) {
				stuffToActivateOnFirst[i].SetActive(true);
			}
		}
	}
}
