using UnityEngine;

/// <summary>
/// Sets the global no-combat flag whenever this object is enabled.
/// </summary>
public class SetNoCombatZone : MonoBehaviour {
	public bool setNoCombat = true;

	private void OnEnable() {
		// Does nothing if no GameController exists yet.
		if (GameController.instance != null) {
			GameController.instance.noCombatZone = setNoCombat;
		}
	}
}
