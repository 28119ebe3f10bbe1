/*
 * Unlocks the named achievement each time the object is enabled; repeat enables have no further
 * effect once it is unlocked.
 */
using UnityEngine;

public class OnEnableUnlockAchievement : MonoBehaviour
{
    public string achievementId;

    private void OnEnable()
    {
        if (AchievementsDatabase.instance != null)
        {
            AchievementsDatabase.instance.UnlockAchievement(achievementId);
        }
    }
}
