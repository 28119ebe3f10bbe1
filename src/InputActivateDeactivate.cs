/*
 * Watches the first player's input buffer each frame for one configured button. When the button is
 * present, it turns one set of objects off and another set on, and it can then stop itself or
 * deactivate its own GameObject.
 */
using UnityEngine;

public class InputActivateDeactivate : MonoBehaviour {
	
	public ControllerButtons buttonToPress;
	public GameObject[] stuffToActivate;
	public GameObject[] stuffToDeactivate;
	/// <summary>
	/// deenableOnComplete stops further Update calls, and disableOnComplete deactivates the whole
	/// GameObject. With neither set, the swap repeats on every frame the button stays in the
	/// buffer.
	/// </summary>
	public bool deenableOnComplete = false;
	public bool disableOnComplete = false;
	
	// Update is called once per frame
	void Update () {
		// With exactly one player, buffer[0] is checked; otherwise the first list of buffers[0] is
		// checked.
		if (InputBuffer.instance.numPlayers == 1) {
			if (InputBuffer.instance.buffer[0].Contains(buttonToPress)) {
				for (int i = 0; i < stuffToDeactivate.Length; i++) {
					stuffToDeactivate[i].SetActive(false);
				}
				for (int i = 0; i < stuffToActivate.Length; i++) {
					stuffToActivate[i].SetActive(true);
				}
				if (deenableOnComplete) {
					enabled = false;
				}
				if (disableOnComplete) {
					gameObject.SetActive(false);
				}
			}
		}
		else {
			// Deactivation runs before activation, so an object placed in both arrays ends up
			// active.
			if (InputBuffer.instance.buffers[0][0].Contains(buttonToPress)) {
				for (int i = 0; i < stuffToDeactivate.Length; i++) {
					stuffToDeactivate[i].SetActive(false);
				}
				for (int i = 0; i < stuffToActivate.Length; i++) {
					stuffToActivate[i].SetActive(true);
				}
				if (deenableOnComplete) {
					enabled = false;
				}
				if (disableOnComplete) {
					gameObject.SetActive(false);
				}
			}
			
		}
	}
}
