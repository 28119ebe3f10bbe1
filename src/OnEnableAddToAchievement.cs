/*
 * Adds amountToAdd to an achievement each time the object is enabled, and can switch itself off
 * right after so that a later enable counts again.
 */
using UnityEngine;

public class OnEnableAddToAchievement : MonoBehaviour
{
    public string achievementId;
    public int amountToAdd = 1;
    public bool disableOnComplete;

    private void OnEnable()
    {
        if (AchievementsDatabase.instance != null)
        {
            AchievementsDatabase.instance.AddAchievementProgress(achievementId, amountToAdd);
        }

        // Runs whether or not the achievement is now complete.
        if (disableOnComplete)
        {
            gameObject.SetActive(false);
        }
    }
}
