/*
 * Decides once, in Start, whether this is a first visit to the current level and toggles the
 * matching pair of object lists, then deactivates itself. LevelNotCleared applies the first-visit
 * lists and LevelCleared applies the not-first-visit lists.
 */
using UnityEngine;

public class LevelFirstVisitValidation : MonoBehaviour
{
    [Space(10)]
    public GameObject[] activateIfLevelFirstVisit;
    public GameObject[] deactivateIfLevelFirstVisit;

    [Space(10)]
    public GameObject[] activateIfNotLevelFirstVisit;
    public GameObject[] deactivateIfNotLevelFirstVisit;

    void Start()
    {
        if (GeneralGameController.instance != null && GameSaveDataController.instance != null)
        {
            // firstRunDebug forces the first-visit lists without reading or writing saved visits.
            if (GeneralGameController.instance.firstRunDebug)
            {
                LevelNotCleared();
            }
            else if (GameSaveDataController.instance.GetLevelVisits(GeneralGameController.instance.currentWorld, GeneralGameController.instance.currentLevel) <= 1)
            {
                // A saved visit count of 0 or 1 counts as a first visit. The count is then written
                // as 1, so a stored 0 becomes 1.
                LevelNotCleared();
                GameSaveDataController.instance.SetVisitLevel(GeneralGameController.instance.currentWorld, GeneralGameController.instance.currentLevel, 1);
            }
            else
            {
                LevelCleared();
            }
        }
        else if (GeneralGameController.instance != null && GeneralGameController.instance.completedDebug)
        {
            // Without a save controller, completedDebug selects the not-first-visit lists;
            // otherwise the first-visit lists apply.
            LevelCleared();
        }
        else
        {
            LevelNotCleared();
        }
        // Because this runs in Start, enabling the object again later does not repeat the check.
        gameObject.SetActive(false);
    }

    void LevelCleared()
    {
        for (int i = 0; i < activateIfNotLevelFirstVisit.Length; i++)
        {
            activateIfNotLevelFirstVisit[i].SetActive(true);
        }
        for (int i = 0; i < deactivateIfNotLevelFirstVisit.Length; i++)
        {
            deactivateIfNotLevelFirstVisit[i].SetActive(false);
        }
    }

    void LevelNotCleared()
    {
        for (int i = 0; i < activateIfLevelFirstVisit.Length; i++)
        {
            activateIfLevelFirstVisit[i].SetActive(true);
        }
        for (int i = 0; i < deactivateIfLevelFirstVisit.Length; i++)
        {
            deactivateIfLevelFirstVisit[i].SetActive(false);
        }
    }


}
