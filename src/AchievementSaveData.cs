using UnityEngine;

/// <summary>
/// Saved form of an Achievement (AchievementsDatabase.cs). A blank unlockDate means the unlock is
/// not restored on load.
/// </summary>
[System.Serializable]
public class AchievementSaveData
{
    public string id;
    public int currentProgress;
    public bool unlocked;
    public string unlockDate = "";
}
