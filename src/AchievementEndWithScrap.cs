/*
 * Waits for victory, then records the player's scrap once as achievement progress, keeping only
 * the highest value ever reached.
 */
using UnityEngine;

public class AchievementEndWithScrap : MonoBehaviour
{
    public string achievementToUnlock;
    bool check;

    void Update()
    {
        if (check == false && GeneralGameController.instance.victory)
        {
            CheckScrap();
            // Set after the first check so later frames of the same victory do not report again.
            check = true;
        }
    }

    void CheckScrap()
    {
        if (AchievementsDatabase.instance != null)
        {
            AchievementsDatabase.instance.SetAchievementProgressHighest(achievementToUnlock, (int)GameController.instance.GetScrap());
        }
    }
}
