using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the progress of the save slot in use. Each of the three slots
/// (0 to 2) is one JSON file, save0.json to save2.json, under Application.persistentDataPath.
/// Nothing is written before a slot is loaded or restarted. Loading hands the slot's state to the
/// objects that keep it while playing: DogDataSave, VanUpgradeController, DogEquipHandler,
/// OptionsController, AchievementsDatabase, DogOrder and WorldDatabase.
/// </summary>
public class GameSaveDataController : MonoBehaviour
{
    public static GameSaveDataController instance;

    public GameSaveData gameSaveData = new GameSaveData();

    /// <summary>
    /// Set by the title before RestartSaveData (randomized dog rescues) and kept with the slot.
    /// </summary>
    public bool newGamePlus;

    /// <summary>
    /// True once a slot has been loaded or restarted; the overworld waits on it.
    /// </summary>
    public bool loaded => currentSlot >= 0;

    const int slotCount = 3;
    /// <summary>
    /// -1 until a slot is in use.
    /// </summary>
    int currentSlot = -1;
    /// <summary>
    /// The WorldDatabase that was handed the slot's levels; SaveData takes the overworld position
    /// only from it.
    /// </summary>
    WorldDatabase levelsHolder;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        // Play time is real time spent with a slot in use.
        if (loaded)
        {
            gameSaveData.playTime += Time.unscaledDeltaTime;
        }
    }

    #region Slots
    string SlotPath(int slot)
    {
        return Path.Combine(Application.persistentDataPath, "save" + slot + ".json");
    }

    /// <summary>
    /// Reads a slot's file; a missing or unreadable file gives null, so the slot counts as empty.
    /// </summary>
    GameSaveData ReadSlot(int slot)
    {
        string path = SlotPath(slot);
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            return JsonUtility.FromJson<GameSaveData>(File.ReadAllText(path));
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Save file " + path + " could not be read: " + e.Message);
            return null;
        }
    }

    public bool HasSaveData(int slot)
    {
        return ReadSlot(slot) != null;
    }

    public void LoadSaveData(int slot)
    {
        GameSaveData data = ReadSlot(slot);
        if (data == null)
        {
            return;
        }

        gameSaveData = data;
        currentSlot = slot;
        levelsHolder = null;
        newGamePlus = data.newGamePlus;

        ShareWithHolders();
        SendSavedEquipment();
        if (OptionsController.instance != null)
        {
            OptionsController.instance.LoadOptions(gameSaveData.optionsData);
        }
        SendSavedAchievements();
        SendSavedLevels();
    }

    /// <summary>
    /// Loads the slot whose last save is the newest; does nothing when every slot is empty.
    /// </summary>
    public void LoadLatestSaveData()
    {
        int latest = -1;
        long latestTicks = long.MinValue;

        for (int i = 0; i < slotCount; i++)
        {
            GameSaveData data = ReadSlot(i);
            if (data != null && data.lastSaveTicks > latestTicks)
            {
                latest = i;
                latestTicks = data.lastSaveTicks;
            }
        }

        if (latest != -1)
        {
            LoadSaveData(latest);
        }
    }

    /// <summary>
    /// Starts the slot over and writes it at once. The title calls InstanceReset.ResetInstances
    /// just before, which puts new WorldDatabase, DogEquipHandler and VanUpgradeController copies
    /// in place at the end of this frame, so the levels are handed over one frame later.
    /// </summary>
    public void RestartSaveData(int slot)
    {
        gameSaveData = new GameSaveData();
        gameSaveData.newGamePlus = newGamePlus;
        if (DogOrder.instance != null && DogOrder.instance.randomized)
        {
            gameSaveData.randomizedDogs = new List<DogRace>(DogOrder.instance.finalOrder);
        }
        currentSlot = slot;
        levelsHolder = null;

        ShareWithHolders();

        // The options in force go with the new slot (SaveOptions hands them to SaveOptionsData).
        if (OptionsController.instance != null)
        {
            OptionsController.instance.SaveOptions();
        }
        SaveData();

        StartCoroutine(SendSavedLevelsNextFrame());
    }

    /// <summary>
    /// Writes the slot in use. The overworld position is taken from WorldDatabase once it has
    /// read the slot's levels back.
    /// </summary>
    public void SaveData()
    {
        if (currentSlot < 0)
        {
            return;
        }

        if (DogDataSave.instance != null)
        {
            gameSaveData.dogsData.dogs = DogDataSave.instance.dogs;
        }
        if (levelsHolder != null && levelsHolder == WorldDatabase.instance && levelsHolder.loaded)
        {
            gameSaveData.playerCharacterData.currentGameWorld = WorldDatabase.instance.GetCurrentSelectedWorld();
            gameSaveData.playerCharacterData.currentGameLevel = WorldDatabase.instance.GetOverworldLevel();
        }
        gameSaveData.lastSaveTicks = System.DateTime.Now.Ticks;

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SlotPath(currentSlot), JsonUtility.ToJson(gameSaveData, true));
    }

    /// <summary>
    /// Summary of a slot's file for the file-select cards; null for an empty slot.
    /// </summary>
    public SaveDataInfo GetSaveDataInfo(int slot)
    {
        GameSaveData data = ReadSlot(slot);
        if (data == null)
        {
            return null;
        }

        SaveDataInfo info = new SaveDataInfo();
        info.currentWorld = data.playerCharacterData.currentGameWorld;
        info.lastLevel = data.playerCharacterData.lastCompletedLevel;
        info.alphaLvl = data.playerCharacterData.alphaLevel;
        info.treats = data.playerCharacterData.currentTreats;

        for (int i = 0; i < data.dogsData.dogs.Count; i++)
        {
            if (data.dogsData.dogs[i].unlocked)
            {
                info.dogsSaved++;
            }
        }
        for (int i = 0; i < data.levels.Count; i++)
        {
            if (data.levels[i].completed)
            {
                info.levelsCompleted++;
            }
            if (data.levels[i].stars >= 3)
            {
                info.stars3++;
            }
            info.stars += data.levels[i].stars;
        }

        int minutes = (int)(data.playTime / 60);
        info.playTime = (minutes / 60) + ":" + (minutes % 60).ToString("00");
        info.lastSave = new System.DateTime(data.lastSaveTicks).ToString("yyyy/MM/dd HH:mm");

        // One trophy per world whose final level is completed.
        for (int i = 0; i < WorldDatabase.instance.worlds.Count; i++)
        {
            WorldRecord world = WorldDatabase.instance.worlds[i];
            LevelsData final = FindLevel(data, world.worldID, world.finalWorldLevel);
            if (final != null && final.completed)
            {
                info.trophies++;
            }
        }

        return info;
    }
    #endregion

    #region Handing the slot over
    /// <summary>
    /// DogDataSave works on the slot's own dog list; VanUpgradeController copies the van levels.
    /// </summary>
    void ShareWithHolders()
    {
        if (DogDataSave.instance != null)
        {
            DogDataSave.instance.dogs = gameSaveData.dogsData.dogs;
        }
        if (VanUpgradeController.instance != null)
        {
            VanUpgradeController.instance.LoadVanUpgrades();
        }
    }

    void SendSavedEquipment()
    {
        DogsSaveData dogsData = gameSaveData.dogsData;
        if (DogEquipHandler.instance == null || dogsData.slots <= 0)
        {
            return;
        }

        DogEquipHandler.instance.SetPassiveSlots(dogsData.slots);
        for (int i = 0; i < dogsData.passiveBuild.Count && i < DogEquipHandler.instance.passives.Count; i++)
        {
            DogEquipHandler.instance.passives[i] = dogsData.passiveBuild[i];
        }
        DogEquipHandler.instance.SetSuper(dogsData.super);
    }

    /// <summary>
    /// The platinum entry goes first: it counts the unlocked ones as they arrive and, coming after
    /// them, would be granted (with its treats) once more.
    /// </summary>
    void SendSavedAchievements()
    {
        if (AchievementsDatabase.instance == null)
        {
            return;
        }

        // A copy, since handing an entry over can save (and so add) entries.
        List<AchievementSaveData> saved = new List<AchievementSaveData>(gameSaveData.achievements);
        for (int pass = 0; pass < 2; pass++)
        {
            for (int i = 0; i < saved.Count; i++)
            {
                Achievement achievement = AchievementsDatabase.instance.GetAchievement(saved[i].id);
                bool platinum = achievement != null && achievement.rank == AchievementRank.platinum;
                if (platinum == (pass == 0))
                {
                    AchievementsDatabase.instance.SetAchievementProgress(saved[i]);
                }
            }
        }
    }

    /// <summary>
    /// The randomized rescue order goes first, since it sets WorldDatabase's quest conditions;
    /// UnlockSavedLevels then reads the levels back and sets WorldDatabase.loaded.
    /// </summary>
    void SendSavedLevels()
    {
        if (WorldDatabase.instance == null)
        {
            return;
        }

        if (DogOrder.instance != null && gameSaveData.randomizedDogs.Count > 0)
        {
            DogOrder.instance.LoadRandomizedList(gameSaveData.randomizedDogs);
        }
        levelsHolder = WorldDatabase.instance;
        levelsHolder.UnlockSavedLevels();
    }

    IEnumerator SendSavedLevelsNextFrame()
    {
        yield return null;
        SendSavedLevels();
    }
    #endregion

    #region Levels
    static LevelsData FindLevel(GameSaveData data, GameWorlds world, GameLevels level)
    {
        for (int i = 0; i < data.levels.Count; i++)
        {
            if (data.levels[i].world == world && data.levels[i].level == level)
            {
                return data.levels[i];
            }
        }
        return null;
    }

    LevelsData GetOrAddLevel(GameWorlds world, GameLevels level)
    {
        LevelsData levelData = GetLevelData(world, level);
        if (!gameSaveData.levels.Contains(levelData))
        {
            gameSaveData.levels.Add(levelData);
        }
        return levelData;
    }

    /// <summary>
    /// A level the world catalogue has unlocked from the start (LevelRecord.locked false) counts
    /// as unlocked in every slot.
    /// </summary>
    public bool IsLevelUnlocked(GameWorlds world, GameLevels level)
    {
        if (GetLevelData(world, level).unlocked)
        {
            return true;
        }

        WorldRecord worldRecord = WorldDatabase.instance.GetWorldRecord(world);
        if (worldRecord != null)
        {
            for (int i = 0; i < worldRecord.levels.Count; i++)
            {
                if (worldRecord.levels[i].levelID == level)
                {
                    return !worldRecord.levels[i].locked;
                }
            }
        }
        return false;
    }

    public void UnlockLevel(GameWorlds world, GameLevels level)
    {
        GetOrAddLevel(world, level).unlocked = true;
    }

    public bool IsLevelVisited(GameWorlds world, GameLevels level)
    {
        return GetLevelData(world, level).visited;
    }

    public void VisitLevel(GameWorlds world, GameLevels level)
    {
        LevelsData levelData = GetOrAddLevel(world, level);
        levelData.visited = true;
        levelData.visits++;
    }

    public void SetVisitLevel(GameWorlds world, GameLevels level, int visits)
    {
        LevelsData levelData = GetOrAddLevel(world, level);
        levelData.visits = visits;
        if (visits > 0)
        {
            levelData.visited = true;
        }
    }

    public int GetLevelVisits(GameWorlds world, GameLevels level)
    {
        return GetLevelData(world, level).visits;
    }

    public bool IsLevelCompleted(GameWorlds world, GameLevels level)
    {
        return GetLevelData(world, level).completed;
    }

    /// <summary>
    /// Counts every completion; the level also becomes the slot card's last level.
    /// </summary>
    public void CompleteLevel(GameWorlds world, GameLevels level)
    {
        LevelsData levelData = GetOrAddLevel(world, level);
        levelData.completed = true;
        levelData.completes++;
        gameSaveData.playerCharacterData.lastCompletedLevel = level;
    }

    public void DefeatOnLevel(GameWorlds world, GameLevels level, bool byDeath, bool byVan)
    {
        LevelsData levelData = GetOrAddLevel(world, level);
        levelData.defeats++;
        if (byDeath)
        {
            levelData.defeatsByDeath++;
        }
        if (byVan)
        {
            levelData.defeatsByVan++;
        }
    }

    /// <summary>
    /// Never null: a level the slot knows nothing of gives a blank record that is not kept.
    /// </summary>
    public LevelsData GetLevelData(GameWorlds world, GameLevels level)
    {
        LevelsData levelData = FindLevel(gameSaveData, world, level);
        if (levelData == null)
        {
            levelData = new LevelsData();
            levelData.world = world;
            levelData.level = level;
        }
        return levelData;
    }

    public void ObtainLevelStars(GameWorlds world, GameLevels level, int stars)
    {
        GetOrAddLevel(world, level).stars = stars;
    }

    public int GetStarsInLevel(GameWorlds world, GameLevels level)
    {
        return GetLevelData(world, level).stars;
    }

    /// <summary>
    /// Returns true only the first time, so the quest item is given once.
    /// </summary>
    public bool CompleteLevelQuest(GameWorlds world, GameLevels level)
    {
        LevelsData levelData = GetOrAddLevel(world, level);
        if (levelData.questComplete)
        {
            return false;
        }
        levelData.questComplete = true;
        return true;
    }

    public bool IsQuestComplete(GameWorlds world, GameLevels level)
    {
        return GetLevelData(world, level).questComplete;
    }

    public int GetCompletedQuestsInWorld(GameWorlds world)
    {
        int completed = 0;
        for (int i = 0; i < gameSaveData.levels.Count; i++)
        {
            if (gameSaveData.levels[i].world == world && gameSaveData.levels[i].questComplete)
            {
                completed++;
            }
        }
        return completed;
    }

    /// <summary>
    /// Also moves WorldDatabase there, since SaveData takes the position from it.
    /// </summary>
    public void SetOverworldPosition(GameWorlds world, GameLevels level)
    {
        gameSaveData.playerCharacterData.currentGameWorld = world;
        gameSaveData.playerCharacterData.currentGameLevel = level;
        WorldDatabase.instance.SetCurrentWorld(world);
        WorldDatabase.instance.SetOverworldPosition(level);
    }

    public void GetOverworldPositions(out GameWorlds world, out GameLevels level)
    {
        world = gameSaveData.playerCharacterData.currentGameWorld;
        level = gameSaveData.playerCharacterData.currentGameLevel;
    }
    #endregion

    #region Stars, treats and items
    /// <summary>
    /// The stars earned: the sum of every level's best result.
    /// </summary>
    public int GetTotalStars()
    {
        int total = 0;
        for (int i = 0; i < gameSaveData.levels.Count; i++)
        {
            total += gameSaveData.levels[i].stars;
        }
        return total;
    }

    /// <summary>
    /// The stars left to spend on van upgrades.
    /// </summary>
    public int GetAvailableStars()
    {
        return gameSaveData.playerCharacterData.stars;
    }

    public void AddStars(int stars)
    {
        gameSaveData.playerCharacterData.stars += stars;
    }

    public void RemoveStars(int stars)
    {
        gameSaveData.playerCharacterData.stars = Mathf.Max(0, gameSaveData.playerCharacterData.stars - stars);
    }

    public int GetTreats()
    {
        return gameSaveData.playerCharacterData.currentTreats;
    }

    public void AddTreats(int treats)
    {
        gameSaveData.playerCharacterData.currentTreats += treats;
    }

    public void RemoveTreats(int treats)
    {
        gameSaveData.playerCharacterData.currentTreats = Mathf.Max(0, gameSaveData.playerCharacterData.currentTreats - treats);
    }

    public void AddLevelUpItems(int items)
    {
        gameSaveData.playerCharacterData.levelUpItems += items;
    }

    public void AddQuestItem(ItemCategories item, int amount)
    {
        gameSaveData.playerCharacterData.questItems[(int)item] += amount;
    }

    public void LevelUpPlayerCharacterLevel()
    {
        gameSaveData.playerCharacterData.alphaLevel++;
    }

    public void CompleteGame()
    {
        gameSaveData.playerCharacterData.gameCompleted = true;
    }
    #endregion

    #region Dogs equipment
    public void SaveDogSlots(int slots)
    {
        gameSaveData.dogsData.slots = slots;
    }

    public void SaveDogBuild(List<DogRace> passives)
    {
        gameSaveData.dogsData.passiveBuild = new List<DogRace>(passives);
    }

    public void SaveDogSuper(DogRace super)
    {
        gameSaveData.dogsData.super = super;
    }
    #endregion

    #region Options and achievements
    /// <summary>
    /// Options are written at once, as nothing else saves after the options screen closes.
    /// </summary>
    public void SaveOptionsData(optionsSaveData osd)
    {
        gameSaveData.optionsData = osd;
        SaveData();
    }

    AchievementSaveData GetOrAddAchievement(string id)
    {
        for (int i = 0; i < gameSaveData.achievements.Count; i++)
        {
            if (gameSaveData.achievements[i].id == id)
            {
                return gameSaveData.achievements[i];
            }
        }

        AchievementSaveData achievement = new AchievementSaveData();
        achievement.id = id;
        gameSaveData.achievements.Add(achievement);
        return achievement;
    }

    public void SaveAchievement(string id, int progress, bool unlocked)
    {
        AchievementSaveData achievement = GetOrAddAchievement(id);
        achievement.currentProgress = progress;
        achievement.unlocked = unlocked;
        if (unlocked && string.IsNullOrWhiteSpace(achievement.unlockDate))
        {
            achievement.unlockDate = System.DateTime.Today.ToShortDateString();
        }
    }

    public void UnlockAchievement(string id, int progress)
    {
        SaveAchievement(id, progress, true);
    }
    #endregion
}
