/*
 * Sends a player who enters this trigger back to their overworld and, when saveOnExit is on and a
 * save controller exists, saves the game.
 */
using UnityEngine;

public class ExitToOverworldTrigger : MonoBehaviour
{
    public bool saveOnExit = true;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>() != null)
        {
            GeneralGameController.instance.GoToMyOverworld();

            if (saveOnExit)
            {
                if (GameSaveDataController.instance != null)
                {
                    // The level visit is recorded only outside the camp level and only when
                    // IsLevelVisited returns true; SaveData runs in either case.
                    if (GeneralGameController.instance.currentLevel != GameLevels.camp && GameSaveDataController.instance.IsLevelVisited(GeneralGameController.instance.currentWorld,
                    GeneralGameController.instance.currentLevel))
                    {
                        GameSaveDataController.instance.VisitLevel(GeneralGameController.instance.currentWorld,
                        GeneralGameController.instance.currentLevel);
                    }

                    GameSaveDataController.instance.SaveData();
                }
            }
        }
    }
}
