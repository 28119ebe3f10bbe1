using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Saving progress (a level won, the exit collider, the upgrade and options screens) and the save
// slots it rests on: GameSaveDataController with DogDataSave and VanUpgradeController, driven
// through the game files that write the slot and the ones a load hands it to.
public class SaveDataTests : EngineTest
{
    const GameWorlds World = GameWorlds.world1;

    // ---- scene pieces ----

    // World 1 as the catalogue holds it: the Farm is open and opens the Mill; the Mill holds a
    // quest item.
    static WorldRecord World1()
    {
        return new WorldRecord
        {
            worldID = World,
            worldName = "World 1",
            overworld = new List<OverworldMaps>
            {
                new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1, GameLevels.level2 } },
            },
            levels = new List<LevelRecord>
            {
                new LevelRecord { levelID = GameLevels.level1, levelScene = "Farm", starsDescription = new string[0], unlocks = new List<GameLevels> { GameLevels.level2 } },
                new LevelRecord { levelID = GameLevels.level2, levelScene = "Mill", locked = true, starsDescription = new string[0], unlocks = new List<GameLevels>() },
            },
            quests = new List<QuestRecord>
            {
                new QuestRecord { questGiver = GameLevels.level1, questItemLocation = GameLevels.level2, conditions = new[] { DogRace.Beagle } },
            },
        };
    }

    // The objects the boot and title scenes leave alive (DontDestroyOnLoad), each as its scene
    // holds it; one frame runs so that they have all started.
    static void MakePersistent()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<OptionsController>("OptionsController");
        Scenes.Make<SteamAchievements>("SteamAchievements");
        AchievementsDatabase achievements = Scenes.Make<AchievementsDatabase>("AchievementsDatabase", a => a.achievements = new List<Achievement>
        {
            new Achievement { id = "achieve_platinum", rank = AchievementRank.platinum, fullProgress = 5 },
            new Achievement { id = "achieve_rescue", fullProgress = 3 },
            new Achievement { id = "achieve_pet", treatPrize = 10 },
        });
        // Its notice pop-up is a child of it.
        achievements.achievementUINotification = Scenes.Make<AchievementUINotification>("Notification", n =>
        {
            n.notificationContainer = Scenes.Make<RectTransform>("container", null, n.transform);
            n.imageLayoutContainer = n.notificationContainer;
            n.img_achievementIcon = Scenes.Make<Image>("icon", null, n.transform);
            n.txt_achievementName = Scenes.Make<Text>("name", null, n.transform);
            n.txt_achievementReward = Scenes.Make<Text>("reward", null, n.transform);
        }, achievements.transform);
        Scenes.Make<DogOrder>("DogOrder", d => d.originalOrder = new List<DogRace> { DogRace.Beagle, DogRace.Pug, DogRace.Husky, DogRace.Corgi });
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        Scenes.Make<DogDataSave>("DogDataSave");
        Scenes.Make<DogEquipHandler>("DogEquipHandler");
        Scenes.Make<VanUpgradeController>("VanUpgradeController", v => v.upgrade_cost = new List<int> { 1, 2, 3 });
        Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord> { World1() });
        Engine.Step();
    }

    static GameSaveDataController Save => GameSaveDataController.instance;

    // WorldDatabase reads a slot's levels back over several frames.
    static void WaitForLevels()
    {
        for (int i = 0; i < 60 && !WorldDatabase.instance.loaded; i++) Engine.Step();
        Assert.True(WorldDatabase.instance.loaded);
    }

    // The title's new game in a slot (UISplashMenu.NewGameOverWrite); the title's InstanceReset
    // has handed over a WorldDatabase that has not read a slot yet.
    static void NewGame(int slot)
    {
        WorldDatabase.instance.loaded = false;
        Save.RestartSaveData(slot);
        WaitForLevels();
    }

    // The van stops at a level on the World 1 map and the player confirms it (OverworldHandler).
    static void EnterLevel(GameLevels level)
    {
        SceneManager.LoadScene("World1Map");
        OverworldHandler map = Scenes.Make<OverworldHandler>("OverworldHandler", o => o.currentWorld = World);
        map.SetSelectedLevel(WorldDatabase.instance.GetLevelRecord(World, level));
        map.EnterLevel();
        Engine.Step();
    }

    // A star the level grants when it is won within a minute, or only once `blocker` is gone.
    static StarController Star(GameObject blocker = null)
    {
        return Scenes.Make<StarController>("Star", s =>
        {
            s.timeToFinish = 60f;
            if (blocker != null) s.objectsToDestroy = new[] { blocker };
        });
    }

    // A level scene's own objects: HUD, player, victory screen, GameController with three stars
    // (one left unearned) and one dog to rescue.
    static GameController BuildLevel()
    {
        Scenes.Make<GeneralUI>("GeneralUI");
        Scenes.Make<Player>("Alpha");
        Scenes.Make<UIVictoryScreen>("UIVictoryScreen", v =>
        {
            v.completedCanvas = new GameObject("completed");
            v.fadeBlack = new GameObject("fadeBlack");
            v.alphaPose = Scenes.Make<Image>("alphaPose");
        });
        StarController[] stars = { Star(), Star(), Star(new GameObject("crate")) };
        GameController level = Scenes.Make<GameController>("GameController", g =>
        {
            g.stars = stars;
            g.rescuedDogsInLevel = new[] { new DogData { race = DogRace.Pug } };
            g.AlphaLevelIncrease = 1;
            g.dogSlotIncrease = 1;
            g.dontShowVictoryScreen = true;
        });
        Engine.Run(70);
        return level;
    }

    // What a slot's file holds.
    GameSaveData SlotFile(int slot) =>
        JsonUtility.FromJson<GameSaveData>(File.ReadAllText(Path.Combine(dataFolder, "save" + slot + ".json")));

    static LevelsData Level(GameSaveData data, GameLevels level) => data.levels.Find(l => l.world == World && l.level == level);

    // ---- job: saving progress when a level is won ----

    [Fact]
    public void WinningALevelSavesItsStarsAndOpensTheNextLevelForALaterRun()
    {
        MakePersistent();
        NewGame(0);
        // The level preview's team screen puts the Beagle in the first slot.
        DogEquipHandler.instance.passives[0] = DogRace.Beagle;
        EnterLevel(GameLevels.level1);
        GameController level = BuildLevel();
        level.AddTreat(7);

        // The last wave is beaten: the level's WinLevelOnEnable object is switched on.
        Scenes.Make<WinLevelOnEnable>("WinLevel");
        Engine.Run(2);

        GameSaveData slot = SlotFile(0);
        Assert.True(Level(slot, GameLevels.level1).completed);
        Assert.Equal(2, Level(slot, GameLevels.level1).stars);
        Assert.True(Level(slot, GameLevels.level2).unlocked);
        Assert.Equal(7, slot.playerCharacterData.currentTreats);
        Assert.Equal(2, slot.playerCharacterData.alphaLevel);
        Assert.Equal(5, slot.dogsData.slots);
        Assert.Equal(DogRace.Beagle, slot.dogsData.passiveBuild[0]);

        // With no victory screen the game goes back to the map on its own.
        Engine.Run(300);
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);

        // A later run: the title's Continue loads the slot and the world loader opens the map.
        Engine.Reset();
        MakePersistent();
        Save.LoadLatestSaveData();
        SceneManager.LoadScene("WorldLoading");
        Scenes.Make<LoadingWorldHandler>("LoadingWorldHandler");
        Engine.Run(120);

        Assert.Contains("scene loaded: World1Map", output.ToString());
        Assert.True(WorldDatabase.instance.IsLevelUnlocked(World, GameLevels.level2));
        Assert.True(WorldDatabase.instance.GetLevelRecord(World, GameLevels.level1).completed);
        Assert.Equal(2, Save.GetStarsInLevel(World, GameLevels.level1));
        Assert.Equal(2, Save.GetAvailableStars());
        Assert.Equal(7, Save.GetTreats());
        Assert.True(DogDataSave.instance.IsDogUnlocked(DogRace.Pug));
        Assert.Equal(1, DogDataSave.instance.GetDogUses(DogRace.Beagle));
        Assert.Equal(5, DogEquipHandler.instance.availableSlots);
        Assert.Equal(DogRace.Beagle, DogEquipHandler.instance.passives[0]);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // ---- a level lost ----

    [Fact]
    public void LosingALevelWritesTheDefeatInTheSlot()
    {
        MakePersistent();
        NewGame(0);
        EnterLevel(GameLevels.level1);
        BuildLevel();
        Scenes.Make<Camera>("Main Camera").gameObject.tag = "MainCamera";
        Scenes.Make<GameOverTipsDatabase>("GameOverTipsDatabase");
        UIDefeatedScreen defeat = Scenes.Make<UIDefeatedScreen>("UIDefeatedScreen", d =>
        {
            d.defeatedContainer = new GameObject("defeated");
            d.lightAtTheEndOfTheTunel = Scenes.Make<RectTransform>("light");
            d.tipArea = Scenes.Make<ui_gameOverTIp>("tip", t =>
            {
                t.txt_title = Scenes.Make<Text>("title");
                t.txt_tip = Scenes.Make<Text>("text");
                t.img_icon = Scenes.Make<Image>("icon");
            });
        });

        Scenes.Make<LoseLevelOnEnable>("LoseLevel");
        Engine.Run(2);

        Assert.True(defeat.defeatedContainer.activeSelf);
        LevelsData farm = Level(SlotFile(0), GameLevels.level1);
        Assert.Equal(1, farm.defeats);
        Assert.Equal(1, farm.defeatsByDeath);
        Assert.False(farm.completed);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // ---- what the game sets in a slot comes back when a later run loads it ----

    [Fact]
    public void WhatTheGameSetsInASlotComesBackWhenALaterRunLoadsIt()
    {
        MakePersistent();
        // A new game with randomized rescues (UISplashMenu.NewGameOptionsRandomizeDogs).
        DogOrder.instance.Randomize();
        Save.newGamePlus = true;
        NewGame(1);
        List<DogRace> order = new List<DogRace>(DogOrder.instance.finalOrder);

        EnterLevel(GameLevels.level2);
        Scenes.Make<OnEnableSetVisits>("FirstVisit", v => { v.world = World; v.level = GameLevels.level2; v.visits = 1; });
        WorldDatabase.instance.UnlockLevels(World, GameLevels.level1);
        WorldDatabase.instance.CompleteQuest(World, GameLevels.level2);

        // A rescued dog is renamed, levelled up and petted (UIDogRename, UIDogLevelUpDetails,
        // DogCampController).
        DogDataSave.instance.UnlockDog(DogRace.Pug);
        DogDataSave.instance.SetDogName(DogRace.Pug, "Biscuit");
        DogDataSave.instance.LevelUpDog(DogRace.Pug);
        DogDataSave.instance.AddHeart(DogRace.Pug);

        // Two van upgrades bought (UI_WorkdshopUpgradeSplash), kept when the workshop closes.
        Player alpha = Scenes.Make<Player>("Alpha", p => p.gameObject.AddComponent<Rigidbody>().useGravity = false);
        alpha.gameObject.AddComponent<BoxCollider>();
        VanUpgradeController.instance.Upgrade(VanUpgradeCategories.scrapLuck);
        VanUpgradeController.instance.Upgrade(VanUpgradeCategories.scrapLuck);
        Scenes.Make<UI_WorkshopUpgrades>("Workshop", w => w.levelUpPanel = new GameObject("panel").transform).Cancel();

        // The options screen closes (ui_options.Hide saves them).
        OptionsController options = OptionsController.instance;
        options.SetShowGrid(true);
        options.SetMusicVolume(0.4f);
        options.SetHapticFeedback(false);
        options.SetSkipSeenCutscenes(false);
        options.SaveOptions();

        AchievementsDatabase.instance.AddAchievementProgress("achieve_rescue");
        AchievementsDatabase.instance.UnlockAchievement("achieve_pet");

        // The player walks into the level's exit: back to the map, and the slot is written.
        Scenes.Make<BoxCollider>("Exit", c => { c.isTrigger = true; c.gameObject.AddComponent<ExitToOverworldTrigger>(); });
        Engine.Run(2);
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);

        // A later run: the title's Load screen picks slot 1.
        Engine.Reset();
        MakePersistent();
        Save.LoadSaveData(1);
        WaitForLevels();

        Assert.True(WorldDatabase.instance.IsLevelUnlocked(World, GameLevels.level2));
        Assert.True(WorldDatabase.instance.IsLevelVisited(World, GameLevels.level2));
        Assert.Equal(2, Save.GetLevelVisits(World, GameLevels.level2));
        Assert.True(WorldDatabase.instance.IsQuestComplete(World, GameLevels.level2));
        Assert.True(DogOrder.instance.randomized);
        Assert.Equal(order, DogOrder.instance.finalOrder);
        Assert.True(Save.newGamePlus);

        DogData pug = DogDataSave.instance.GetDogData(DogRace.Pug);
        Assert.True(pug.unlocked);
        Assert.Equal("Biscuit", pug.dogName);
        Assert.Equal(2, pug.dogLevel);
        Assert.Equal(1, pug.hearts);

        Assert.Equal(2, VanUpgradeController.instance.GetUpgradeLevel(VanUpgradeCategories.scrapLuck));

        options = OptionsController.instance;
        Assert.True(options.GetShowGrid());
        Assert.Equal(0.4f, options.musicVolume);
        Assert.False(options.GetHapticFeedback());
        Assert.False(options.GetSkipSeenCutscenes());

        Assert.Equal(1, AchievementsDatabase.instance.GetAchievement("achieve_rescue").progress);
        Assert.False(AchievementsDatabase.instance.IsAchievementUnlocked("achieve_rescue"));
        Assert.True(AchievementsDatabase.instance.IsAchievementUnlocked("achieve_pet"));
        Assert.Equal(10, Save.GetTreats());
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // ---- empty, restarted, latest and unreadable slots ----

    [Fact]
    public void SlotsAreEmptyUntilStartedARestartEmptiesOneAndContinueTakesTheOneSavedLast()
    {
        // Nothing is written before a slot is in use, and Continue finds nothing to load.
        MakePersistent();
        Save.SaveData();
        Save.LoadLatestSaveData();
        Assert.False(Save.loaded);
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Save.HasSaveData(i));
            Assert.Null(Save.GetSaveDataInfo(i));
        }

        NewGame(0);
        WorldDatabase.instance.CompleteLevel(World, GameLevels.level1);
        Save.AddTreats(5);
        Save.SaveData();
        NewGame(2);
        Save.AddTreats(9);
        Save.SaveData();

        // Continue takes the slot saved last, whatever its number.
        Save.LoadLatestSaveData();
        Assert.Equal(9, Save.GetTreats());
        Save.LoadSaveData(0);
        Save.SaveData();
        Save.LoadLatestSaveData();
        Assert.Equal(5, Save.GetTreats());
        Assert.Equal(1, Save.GetSaveDataInfo(0).levelsCompleted);

        // Starting slot 0 over (the title's new game on a used slot) leaves it empty.
        NewGame(0);
        Assert.True(Save.HasSaveData(0));
        Assert.Equal(0, Save.GetSaveDataInfo(0).levelsCompleted);
        Assert.Equal(0, Save.GetSaveDataInfo(0).treats);
        Assert.Equal(0, Save.GetTreats());
        Assert.False(WorldDatabase.instance.GetLevelRecord(World, GameLevels.level1).completed);

        // An unreadable file counts as an empty slot; loading it keeps the slot in use.
        File.WriteAllText(Path.Combine(dataFolder, "save1.json"), "{ not a save");
        Assert.False(Save.HasSaveData(1));
        Assert.Null(Save.GetSaveDataInfo(1));
        Save.LoadSaveData(1);
        Save.AddTreats(3);
        Save.SaveData();
        Assert.Equal(3, SlotFile(0).playerCharacterData.currentTreats);
        Assert.Equal("{ not a save", File.ReadAllText(Path.Combine(dataFolder, "save1.json")));
    }
}
