/*
 * Marks the current level complete whenever this object is enabled.
 */
using UnityEngine;

public class WorldLevelCompleteOnEnable : MonoBehaviour {

    private void OnEnable() {
        if(WorldDatabase.instance != null) {
            WorldDatabase.instance.CompleteLevel();
        }
    }
}
