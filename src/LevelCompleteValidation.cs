/*
 * On enable, decides whether the current level counts as complete and toggles one of two pairs of
 * object lists. It then deactivates itself, so each activation runs the check once. The current
 * world and level come from GeneralGameController and completion from GameSaveDataController, and
 * two debug flags can force the outcome.
 */
using UnityEngine;

public class LevelCompleteValidation : MonoBehaviour
{
    [Space(10)]
    public GameObject[] activateIfLevelComplete;
    public GameObject[] deactivateIfLevelComplete;

    [Space(10)]
    public GameObject[] activateIfNotLevelComplete;
    public GameObject[] deactivateIfNotLevelComplete;

    void OnEnable()
    {
        if (GeneralGameController.instance != null && GameSaveDataController.instance != null)
        {
            // firstRunDebug takes priority over both saved progress and completedDebug, and forces
            // the not-complete lists.
            if (GeneralGameController.instance.firstRunDebug)
            {
                LevelNotCleared();
            }
            else if (GameSaveDataController.instance.IsLevelCompleted(GeneralGameController.instance.currentWorld, GeneralGameController.instance.currentLevel) || GeneralGameController.instance.completedDebug)
            {
                LevelCleared();
            }
            else
            {
                LevelNotCleared();
            }
        }
        else if (GeneralGameController.instance != null && GeneralGameController.instance.completedDebug)
        {
            // Without a save controller, completedDebug alone can still select the complete lists.
            // With no GeneralGameController at all, the not-complete lists apply.
            LevelCleared();
        }
        else
        {
            LevelNotCleared();
        }
        gameObject.SetActive(false);
    }

    void LevelCleared()
    {
        // Null entries are skipped, so unassigned slots in any of the four arrays cause no error.
        for (int i = 0; i < activateIfLevelComplete.Length; i++)
        {
            if (activateIfLevelComplete[i] != null)
            {
                activateIfLevelComplete[i].SetActive(true);
            }
        }
        for (int i = 0; i < deactivateIfLevelComplete.Length; i++)
        {
            if (deactivateIfLevelComplete[i] != null)
            {
                deactivateIfLevelComplete[i].SetActive(false);
            }
        }
    }

    void LevelNotCleared()
    {
        for (int i = 0; i < activateIfNotLevelComplete.Length; i++)
        {
            if (activateIfNotLevelComplete[i] != null)
            {
                activateIfNotLevelComplete[i].SetActive(true);
            }
        }
        for (int i = 0; i < deactivateIfNotLevelComplete.Length; i++)
        {
            if (deactivateIfNotLevelComplete[i] != null)
            {
                deactivateIfNotLevelComplete[i].SetActive(false);
            }
        }
    }
}
