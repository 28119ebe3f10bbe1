/*
 * Each test builds a save slot, the Steam id map, the slide-in notice and an AchievementsDatabase
 * of four entries, then steps the engine once before it drives the database. The tests reach the
 * database through trigger components, direct progress calls, level stars, and a save followed by
 * a reload. Assertions read three places: the database's own Achievement objects, the unlocked
 * entries in GameSaveDataController's save data, and the treat total. Triggers are built inactive
 * and switched on only after their fields are set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Achievements: scene triggers (OnEnableUnlockAchievement, OnEnableAddToAchievement) reach the
// AchievementsDatabase, which pays treats into the save slot, queues the slide-in notice and tells
// SteamAchievements (Steam is never initialized here, so nothing reaches SteamUserStats).
public class AchievementsTests : EngineTest
{
    static AchievementUINotification Notification()
    {
        // The notice holds for showTime = 1; the timings asserted in the first test (80 and 160
        // steps) follow from it.
        return Scenes.Make<AchievementUINotification>("AchievementNotification", n =>
        {
            n.notificationContainer = Child<RectTransform>(n.gameObject, "container");
            n.notificationContainer.sizeDelta = new Vector2(400, 100);
            n.imageLayoutContainer = Child<RectTransform>(n.notificationContainer.gameObject, "layout");
            n.img_achievementIcon = Child<Image>(n.imageLayoutContainer.gameObject, "icon");
            n.txt_achievementName = Child<Text>(n.notificationContainer.gameObject, "name");
            n.txt_achievementReward = Child<Text>(n.notificationContainer.gameObject, "reward");
            n.showTime = 1f;
        });
    }

    // A fresh save in slot 0, the Steam map and the database with three achievements and the
    // platinum one that counts them.
    static AchievementsDatabase MakeAchievements(bool newSlot = true)
    {
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        // Only a fresh slot is restarted; the reload test passes false so that slot 0, saved
        // before Engine.Reset, is not wiped before LoadSaveData reads it.
        if (newSlot) save.RestartSaveData(0);
        // Maps the database ids to Steam ids, one entry for each of the four achievements below.
        Scenes.Make<SteamAchievements>("SteamAchievements", s => s.achievements = new[]
        {
            new steamAchievement { gameId = "achieve_dogs_corgi", steamId = "ACH_CORGI" },
            new steamAchievement { gameId = "achieve_alpha_combo50", steamId = "ACH_COMBO" },
            new steamAchievement { gameId = "achieve_misc_allClear", steamId = "ACH_ALLCLEAR" },
            new steamAchievement { gameId = "achieve_platinum", steamId = "ACH_PLATINUM" },
        });
        AchievementUINotification notification = Notification();
        return Scenes.Make<AchievementsDatabase>("AchievementsDatabase", db =>
        {
            db.achievementUINotification = notification;
            // Platinum's fullProgress of 3 matches the other three entries: each unlock among them
            // adds one to its progress, as the second test traces.
            db.achievements = new List<Achievement>
            {
                new Achievement { id = "achieve_dogs_corgi", name = "Corgi rescued", treatPrize = 5 },
                new Achievement { id = "achieve_alpha_combo50", name = "Combo master", treatPrize = 10, fullProgress = 3, rank = AchievementRank.silver },
                new Achievement { id = "achieve_misc_allClear", name = "All clear", treatPrize = 20, rank = AchievementRank.gold },
                new Achievement { id = "achieve_platinum", name = "Top dog", treatPrize = 50, fullProgress = 3, rank = AchievementRank.platinum },
            };
        });
    }

    /// <summary>
    /// The object starts inactive, so the component's OnEnable runs only when the caller activates
    /// it, after setup has filled in achievementId and amountToAdd.
    /// </summary>
    static GameObject Trigger<T>(System.Action<T> setup) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        setup(go.AddComponent<T>());
        return go;
    }

    static bool Saved(string id)
    {
        // True only for an entry with this id that is marked unlocked in the save data; a matching
        // entry that is not yet unlocked gives false.
        return GameSaveDataController.instance.gameSaveData.achievements.Exists(a => a.id == id && a.unlocked);
    }

    [Fact]
    public void SceneTriggersUnlockAchievementsPayTreatsAndShowTheirNoticesOneAfterTheOther()
    {
        AchievementsDatabase db = MakeAchievements();
        AchievementUINotification notice = db.achievementUINotification;
        Engine.Step();
        Assert.False(notice.notificationContainer.gameObject.activeSelf);

        Trigger<OnEnableUnlockAchievement>(t => t.achievementId = "achieve_dogs_corgi").SetActive(true);
        // amountToAdd 3 equals combo's fullProgress 3, so this single enable unlocks it.
        GameObject combo = Trigger<OnEnableAddToAchievement>(t => { t.achievementId = "achieve_alpha_combo50"; t.amountToAdd = 3; });
        combo.SetActive(true);

        Assert.True(db.IsAchievementUnlocked("achieve_dogs_corgi"));
        Assert.True(db.IsAchievementUnlocked("achieve_alpha_combo50"));
        // The corgi's 5 treats plus combo's 10 give 15.
        Assert.Equal(15, GameSaveDataController.instance.GetTreats());
        Assert.True(Saved("achieve_dogs_corgi") && Saved("achieve_alpha_combo50"));
        Assert.Empty(Steamworks.SteamUserStats.AchievementsSet);

        // The first notice slides in and holds; the second waits for it to slide out.
        Engine.Run(10);
        // After 10 steps the first notice is fully in: anchored x is 0.
        Assert.True(notice.notificationContainer.gameObject.activeSelf);
        Assert.Equal("Corgi rescued", notice.txt_achievementName.text);
        Assert.Equal("5", notice.txt_achievementReward.text);
        Assert.Equal(0f, notice.notificationContainer.anchoredPosition.x);

        // Once the corgi notice has held its second and slid out, the queued combo notice takes
        // the same container.
        Engine.Run(70);
        Assert.Equal("Combo master", notice.txt_achievementName.text);
        Assert.Equal("10", notice.txt_achievementReward.text);

        // At 160 steps both notices have gone and nothing is queued, so the container is hidden
        // again.
        Engine.Run(80);
        Assert.False(notice.notificationContainer.gameObject.activeSelf);
    }

    [Fact]
    public void ProgressIsCappedOnlyRaisedByHighestAndThePlatinumCountsEveryUnlock()
    {
        AchievementsDatabase db = MakeAchievements();
        Engine.Step();
        Achievement combo = db.GetAchievement("achieve_alpha_combo50");

        // 2 of 3 adds progress without unlocking.
        db.AddAchievementProgress("achieve_alpha_combo50", 2);
        Assert.Equal(2, combo.progress);
        Assert.False(combo.unlocked);
        // 1 is below the current 2, so the highest-only setter keeps 2.
        db.SetAchievementProgressHighest("achieve_alpha_combo50", 1);
        Assert.Equal(2, combo.progress);
        // The plain setter may lower progress: 2 becomes 1.
        db.SetAchievementProgress("achieve_alpha_combo50", 1);
        Assert.Equal(1, combo.progress);

        // 1 + 10 is capped at fullProgress 3, which unlocks combo and pays its 10 treats.
        db.AddAchievementProgress("achieve_alpha_combo50", 10);
        Assert.Equal(3, combo.progress);
        Assert.True(combo.unlocked);
        // Once unlocked, neither an add nor a set to 0 moves progress from 3, and no treats are
        // paid twice.
        db.AddAchievementProgress("achieve_alpha_combo50", 1);
        db.SetAchievementProgress("achieve_alpha_combo50", 0);
        Assert.Equal(3, combo.progress);
        Assert.Equal(10, GameSaveDataController.instance.GetTreats());

        // Unknown ids change nothing; the third unlock of the list completes the platinum.
        db.UnlockAchievement("achieve_unknown");
        // The unknown id above left platinum at 1 (from combo); corgi raises it to 2.
        db.UnlockAchievement("achieve_dogs_corgi");
        Achievement platinum = db.GetAchievement("achieve_platinum");
        Assert.Equal(2, platinum.progress);
        Assert.False(platinum.unlocked);
        // allClear is the third unlock, bringing platinum to 3 of 3, so it unlocks and pays 50.
        db.UnlockAchievement("achieve_misc_allClear");
        Assert.True(platinum.unlocked);
        Assert.True(Saved("achieve_platinum"));
        Assert.Equal(10 + 5 + 20 + 50, GameSaveDataController.instance.GetTreats());
    }

    [Fact]
    public void AllClearNeedsAStarInEveryLevelThatHasStars()
    {
        AchievementsDatabase db = MakeAchievements();
        // A level with no star descriptions, like level2 below, has no stars to collect.
        LevelRecord Level(GameLevels id, params string[] stars) => new LevelRecord { levelID = id, starsDescription = stars };
        Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
        {
            new WorldRecord
            {
                worldID = GameWorlds.world1,
                levels = new List<LevelRecord> { Level(GameLevels.level1, "win"), Level(GameLevels.level2), Level(GameLevels.level3, "win", "fast") },
                quests = new List<QuestRecord>(),
                overworld = new List<OverworldMaps>(),
            },
        });
        Engine.Step();
        GameSaveDataController save = GameSaveDataController.instance;

        // level1 has its one star but level3 still has none, so the check fails.
        save.ObtainLevelStars(GameWorlds.world1, GameLevels.level1, 1);
        db.CheckAllClear();
        Assert.False(db.IsAchievementUnlocked("achieve_misc_allClear"));

        // With level3's stars obtained, every level that has stars has at least one.
        save.ObtainLevelStars(GameWorlds.world1, GameLevels.level3, 2);
        db.CheckAllClear();
        Assert.True(db.IsAchievementUnlocked("achieve_misc_allClear"));
    }

    [Fact]
    public void UnlocksKeptInTheSaveComeBackOnLoadWithoutPayingOrNotifyingAgain()
    {
        AchievementsDatabase db = MakeAchievements();
        Engine.Step();
        db.UnlockAchievement("achieve_dogs_corgi");
        db.AddAchievementProgress("achieve_alpha_combo50", 2);
        // Writes slot 0 with corgi unlocked and combo at 2 of 3.
        GameSaveDataController.instance.SaveData();

        // Clears the scene, so the database and save controller below are new objects filled only
        // by the load.
        Engine.Reset();
        db = MakeAchievements(newSlot: false);
        Engine.Step();
        GameSaveDataController.instance.LoadSaveData(0);
        Engine.Step();

        Assert.True(db.IsAchievementUnlocked("achieve_dogs_corgi"));
        Assert.Equal(2, db.GetAchievement("achieve_alpha_combo50").progress);
        Assert.False(db.IsAchievementUnlocked("achieve_alpha_combo50"));
        // Platinum's 1 is rebuilt from the one restored unlock.
        Assert.Equal(1, db.GetAchievement("achieve_platinum").progress);
        // Only the corgi's 5 from before the save, and no second payment on load.
        Assert.Equal(5, GameSaveDataController.instance.GetTreats());
        Assert.False(db.achievementUINotification.notificationContainer.gameObject.activeSelf);
    }
}
