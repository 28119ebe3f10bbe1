/*
 * Holds the game's achievement list as a single instance kept across scene loads and applies every
 * progress change to it. Each progress path matches an entry by id and updates its progress. When
 * an entry first reaches fullProgress it is unlocked: the date is stamped, treats are granted and
 * recorded by the save controller, a UI notification is queued, the platinum entry is recounted
 * and the id is sent to Steam. Progress is then written to the save controller, while the
 * save-data overload restores loaded state without rewards or notifications.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsDatabase : MonoBehaviour
{
    public static AchievementsDatabase instance;

    public AchievementUINotification achievementUINotification;
    public List<Achievement> achievements;

    /// <summary>
    /// Index of the platinum-rank entry. With several such entries the last one wins, and with none
    /// it stays 0, so the first entry is used.
    /// </summary>
    int platinumIndex;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // A second copy in a later scene destroys itself, leaving the first instance and its
            // list in place.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].rank == AchievementRank.platinum)
            {
                platinumIndex = i;
            }
        }
    }

    public void ResetDatabase()
    {
        // Clears only the in-memory state; nothing is written to the save controller here.
        for (int i = 0; i < achievements.Count; i++)
        {
            achievements[i].progress = 0;
            achievements[i].unlocked = false;
            achievements[i].unlockDate = "";
        }
    }

    public Achievement GetAchievement(string id)
    {
        // Returns the first entry with a matching id, or null when none matches.
        Achievement a = null;

        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                a = achievements[i];
                break;
            }
        }

        return a;
    }

    public void UnlockAchievement(string id)
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                // Already-unlocked entries are left untouched, so repeated calls grant no second
                // reward.
                if (achievements[i].unlocked == false)
                {
                    // Forces progress to full so the entry reads as complete even when it is
                    // unlocked directly.
                    achievements[i].progress = achievements[i].fullProgress;
                    achievements[i].unlocked = true;
                    achievements[i].unlockDate = System.DateTime.Today.ToShortDateString();

                    if (GameSaveDataController.instance != null)
                    {
                        GameSaveDataController.instance.AddTreats(achievements[i].treatPrize);
                        GameSaveDataController.instance.UnlockAchievement(id, achievements[i].fullProgress);
                    }

                    achievementUINotification.AddToQueue(achievements[i]);

                    CheckPlatinumAchievement();

                    SendAchievement(id);
                }

                break;
            }
        }
    }

    public bool IsAchievementUnlocked(string id)
    {
        bool unlocked = false;

        // There is no break, so with duplicate ids the last match decides; an unknown id gives
        // false.
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                unlocked = achievements[i].unlocked;
            }
        }

        return unlocked;
    }

    public void SetAchievementProgress(string id, int progress)
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                // Unlocked entries are never changed. For locked ones the value replaces progress
                // outright, so progress can also go down, for example from 5 to 2.
                if (achievements[i].unlocked)
                {
                    break;
                }
                else
                {
                    achievements[i].progress = progress;

                    if (achievements[i].unlocked == false && achievements[i].progress >= achievements[i].fullProgress)
                    {
                        achievements[i].unlocked = true;
                        achievements[i].unlockDate = System.DateTime.Today.ToShortDateString();

                        if (GameSaveDataController.instance != null)
                        {
                            GameSaveDataController.instance.AddTreats(achievements[i].treatPrize);
                            GameSaveDataController.instance.UnlockAchievement(id, progress);
                        }

                        achievementUINotification.AddToQueue(achievements[i]);

                        CheckPlatinumAchievement();

                        SendAchievement(id);
                    }

                    if (GameSaveDataController.instance != null)
                    {
                        // Saved whether or not this call unlocked the entry, so partial progress
                        // persists.
                        GameSaveDataController.instance.SaveAchievement(id, achievements[i].progress, achievements[i].unlocked);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Restores one saved record. Progress is copied as is, and the unlocked flag and date are
    /// taken only when a date was stored. This path grants no treats and queues no notification,
    /// though the platinum recount it triggers can still unlock the platinum entry with its reward.
    /// </summary>
    public void SetAchievementProgress(AchievementSaveData data)
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == data.id)
            {
                achievements[i].progress = data.currentProgress;

                if (!string.IsNullOrWhiteSpace(data.unlockDate))
                {
                    achievements[i].unlocked = data.unlocked;
                    achievements[i].unlockDate = data.unlockDate;

                    CheckPlatinumAchievement();

                    // Sends each restored record that has a stored date to Steam, whatever its
                    // unlocked flag.
                    SendAchievement(data.id);
                }

                break;
            }
        }
    }

    public void SetAchievementProgressHighest(string id, int progress)
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                // Only a higher value is applied and it is not capped; with a full of 100, a value
                // of 150 is stored as 150. Lower or equal values change and save nothing.
                if (achievements[i].progress < progress)
                {
                    achievements[i].progress = progress;

                    if (achievements[i].unlocked == false && achievements[i].progress >= achievements[i].fullProgress)
                    {
                        achievements[i].unlocked = true;
                        achievements[i].unlockDate = System.DateTime.Today.ToShortDateString();

                        if (GameSaveDataController.instance != null)
                        {
                            GameSaveDataController.instance.AddTreats(achievements[i].treatPrize);
                            GameSaveDataController.instance.UnlockAchievement(id, progress);
                        }

                        achievementUINotification.AddToQueue(achievements[i]);

                        CheckPlatinumAchievement();

                        SendAchievement(id);
                    }

                    if (GameSaveDataController.instance != null)
                    {
                        GameSaveDataController.instance.SaveAchievement(id, achievements[i].progress, achievements[i].unlocked);
                    }
                }

                break;
            }
        }
    }

    public void AddAchievementProgress(string id, int extra = 1)
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].id == id)
            {
                // Unlocked entries still take the addition and are saved again.
                achievements[i].progress += extra;

                // Caps progress at fullProgress: 8 of 10 plus 5 gives 13, which is stored as 10
                // and unlocks the entry.
                if (achievements[i].progress >= achievements[i].fullProgress)
                {
                    achievements[i].progress = achievements[i].fullProgress;
                }

                if (achievements[i].unlocked == false && achievements[i].progress >= achievements[i].fullProgress)
                {
                    achievements[i].unlocked = true;
                    achievements[i].unlockDate = System.DateTime.Today.ToShortDateString();

                    if (GameSaveDataController.instance != null)
                    {
                        GameSaveDataController.instance.AddTreats(achievements[i].treatPrize);
                        GameSaveDataController.instance.UnlockAchievement(id, achievements[i].fullProgress);
                    }

                    achievementUINotification.AddToQueue(achievements[i]);

                    CheckPlatinumAchievement();

                    SendAchievement(id);
                }

                if (GameSaveDataController.instance != null)
                {
                    GameSaveDataController.instance.SaveAchievement(id, achievements[i].progress, achievements[i].unlocked);
                }

                break;
            }
        }
    }

    public void CheckAllClear()
    {
        if (WorldDatabase.instance != null && GameSaveDataController.instance != null)
        {
            bool allClear = true;

            for (int i = 0; i < WorldDatabase.instance.worlds.Count; i++)
            {
                WorldRecord world = WorldDatabase.instance.worlds[i];

                for (int j = 0; j < world.levels.Count; j++)
                {
                    // Levels with no star descriptions are skipped; any other level with zero
                    // stars ends the scan.
                    if (world.levels[j].starsDescription.Length > 0)
                    {
                        if (GameSaveDataController.instance.GetStarsInLevel(world.worldID, world.levels[j].levelID) == 0)
                        {
                            allClear = false;
                        }
                    }

                    if (!allClear)
                    {
                        break;
                    }
                }

                if (!allClear)
                {
                    break;
                }
            }

            // With no worlds or no starred levels, allClear stays true and the achievement
            // unlocks.
            if (allClear)
            {
                UnlockAchievement("achieve_misc_allClear");
            }
        }
    }

    void CheckPlatinumAchievement()
    {
        int unlocked = 0;

        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].unlocked)
            {
                unlocked++;
            }
        }

        // Progress is overwritten with the count of unlocked entries, which includes the platinum
        // entry itself once it is unlocked. With fullProgress 20, it unlocks on the call that sees
        // 20 unlocked entries.
        achievements[platinumIndex].progress = unlocked;

        if (achievements[platinumIndex].unlocked == false && achievements[platinumIndex].progress >= achievements[platinumIndex].fullProgress)
        {
            achievements[platinumIndex].unlocked = true;
            achievements[platinumIndex].unlockDate = System.DateTime.Today.ToShortDateString();

            if (GameSaveDataController.instance != null)
            {
                GameSaveDataController.instance.AddTreats(achievements[platinumIndex].treatPrize);
                GameSaveDataController.instance.UnlockAchievement(achievements[platinumIndex].id, 1);
            }

            SendAchievement(achievements[platinumIndex].id);

            achievementUINotification.AddToQueue(achievements[platinumIndex]);
        }

        // The platinum entry is saved on every call, whether or not it changed.
        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.SaveAchievement(achievements[platinumIndex].id, achievements[platinumIndex].progress, achievements[platinumIndex].unlocked);
        }
    }

    public void SaveAchievementProgress()
    {
        if (GameSaveDataController.instance != null)
        {
            // Writes every entry, whereas the per-id paths save only the entry they touched.
            for (int i = 0; i < achievements.Count; i++)
            {
                GameSaveDataController.instance.SaveAchievement(achievements[i].id, achievements[i].progress, achievements[i].unlocked);
            }
        }
    }

    /// <summary>
    /// Called on each unlock path, including restores from save data.
    /// </summary>
    public void SendAchievement(string id)
    {
        SteamAchievements.instance.SendSteamAchievement(id);
    }
}

/// <summary>
/// Serializable so entries can be edited as a list in the inspector.
/// </summary>
[System.Serializable]
public class Achievement
{
    public string id;
    public string name;
    [TextArea()]
    public string description;
    public Sprite icon;
    public Sprite lockedIcon;
    public AchievementRank rank;
    /// <summary>
    /// Compared against fullProgress by the database's progress methods.
    /// </summary>
    public int progress;
    public bool unlocked;
    public bool hideProgress;
    public bool hidden;
    public int hiddenProgressMark;
    public string unlockDate;
    public int treatPrize;

    /// <summary>
    /// Defaults to 1, so a single default AddAchievementProgress call completes the entry.
    /// </summary>
    public int fullProgress = 1;
}
