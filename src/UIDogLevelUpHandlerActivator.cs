/*
 * Activates the level-up handler while this object is enabled, deactivates otherwise.
 */
using UnityEngine;

public class UIDogLevelUpHandlerActivator : MonoBehaviour {

	private void OnEnable() {
		UIDogLevelUpHandler.instance.Activate();
	}

	private void OnDisable() {
		UIDogLevelUpHandler.instance.Deactivate();
	}
}
