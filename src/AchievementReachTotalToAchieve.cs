/*
 * Keeps a running total for the scene and adds one achievement progress once the total reaches the
 * required amount; the last instance to run Awake becomes the shared instance.
 */
using UnityEngine;

public class AchievementReachTotalToAchieve : MonoBehaviour
{
    public static AchievementReachTotalToAchieve instance;
    public string achievementToUnlock;
    public int totalNecessary;
    int count;

    private void Awake()
    {
        instance = this;
    }

    public void AddToTotal(int value = 1)
    {
        count += (int)value;

        // Once count has reached totalNecessary, each later call adds progress again; with 3
        // needed, the third and fourth calls both add.
        if (count >= totalNecessary && AchievementsDatabase.instance != null)
        {
            AchievementsDatabase.instance.AddAchievementProgress(achievementToUnlock);
        }
    }
}
