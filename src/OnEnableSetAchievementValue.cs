/*
 * Sets an achievement's progress to a fixed value on each enable, leaving already-unlocked
 * achievements as they are, and can switch the object off afterwards.
 */
using UnityEngine;

public class OnEnableSetAchievementValue : MonoBehaviour
{
    public string achievementId;
    public int amountToSet;
    public bool disableOnComplete;

    private void OnEnable()
    {
        AchievementsDatabase.instance.SetAchievementProgress(achievementId, amountToSet);

        if (disableOnComplete)
        {
            gameObject.SetActive(false);
        }
    }
}
