/*
 * On enable, looks up whether the configured world and level are saved as completed and toggles
 * one of two pairs of object lists to match. It can also deactivate itself afterward. LevelCleared
 * and LevelNotCleared each turn on their activate list and then turn off their deactivate list.
 */
using UnityEngine;

public class LevelCompleteCheck : MonoBehaviour
{
    public GameWorlds world;
    public GameLevels level;

    [Space(10)]
    public GameObject[] activateIfLevelComplete;
    public GameObject[] deactivateIfLevelComplete;

    [Space(10)]
    public GameObject[] activateIfNotLevelComplete;
    public GameObject[] deactivateIfNotLevelComplete;

    [Space(10)]
    public bool deactivateOnComplete = false;

    void OnEnable()
    {
        // Without a save controller nothing is toggled, and the self-deactivation below is skipped
        // as well.
        if (GameSaveDataController.instance == null)
        {
            return;
        }

        if (GameSaveDataController.instance.IsLevelCompleted(world, level))
        {
            LevelCleared();
        }
        else
        {
            LevelNotCleared();
        }

        // This applies after either branch, so the check only runs again when the object is
        // enabled again.
        if (deactivateOnComplete)
        {
            gameObject.SetActive(false);
        }
    }

    void LevelCleared()
    {
        for (int i = 0; i < activateIfLevelComplete.Length; i++)
        {
            activateIfLevelComplete[i].SetActive(true);
        }
        for (int i = 0; i < deactivateIfLevelComplete.Length; i++)
        {
            deactivateIfLevelComplete[i].SetActive(false);
        }
    }

    void LevelNotCleared()
    {
        for (int i = 0; i < activateIfNotLevelComplete.Length; i++)
        {
            activateIfNotLevelComplete[i].SetActive(true);
        }
        for (int i = 0; i < deactivateIfNotLevelComplete.Length; i++)
        {
            deactivateIfNotLevelComplete[i].SetActive(false);
        }
    }
}
