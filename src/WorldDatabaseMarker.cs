/*
 * When enabled, marks a chosen level complete, opens the levels it unlocks, and makes another
 * world and level current in WorldDatabase and GeneralGameController, each only when that
 * controller exists.
 */
using UnityEngine;

public class WorldDatabaseMarker : MonoBehaviour {

    [Header("Mark as completed")]
    public GameWorlds completedWorld;
    public GameLevels completedLevel;

    [Header("Set as current")]
    public GameWorlds currentWorld;
    public GameLevels currentLevel;

    void OnEnable() {
        if(WorldDatabase.instance != null) {
            WorldDatabase.instance.CompleteLevel(completedWorld,completedLevel);
            WorldDatabase.instance.UnlockLevels(completedWorld,completedLevel);
            WorldDatabase.instance.SetCurrentLevel(currentWorld,currentLevel,true);
        }
        if(GeneralGameController.instance != null) {
            GeneralGameController.instance.currentWorld = currentWorld;
            GeneralGameController.instance.currentLevel = currentLevel;
        }
    }
}
