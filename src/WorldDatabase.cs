/*
 * Keeps the game's world, level, quest and overworld map data in one persistent singleton and
 * answers lookups and progress changes against it. BuildDictionaries turns the serialized worlds
 * list into worldsDictionary, keyed by world and then by level or quest location. Both hold the
 * same record objects, so a flag set through either one is seen by both. UnlockSavedLevels pulls
 * locked, visited and completed states from the save controller over several frames and sets
 * loaded when it is done. Most lookups read currentLoadedWorld, currentLoadedLevel,
 * currentOverworldLevel and overworldIndex, and several scene lookups also write overworldIndex as
 * a side effect.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using System.Collections;

public class WorldDatabase : MonoBehaviour {

    public static WorldDatabase instance;
    public List<WorldRecord> worlds;

    public Vector3 lastOverworldPosition { get; set; }
    public Vector3 lastOverworldRotation { get; set; }
    public GameWorlds currentLoadedWorld;
    public GameLevels currentLoadedLevel = GameLevels.extra6;
    /// <summary>
    /// Level played before entering camp; GetCampScene stores it and ClearCampData resets it to
    /// this same default.
    /// </summary>
    private GameLevels prevLoadedLevel = GameLevels.extra6;
    /// <summary>
    /// Last non-camp level recorded by SetCurrentLevel or restored from the save; GetWorldScene()
    /// finds the overworld map that contains it.
    /// </summary>
    private GameLevels currentOverworldLevel = GameLevels.exit1;
    /// <summary>
    /// Keyed by worldID; each value indexes levels by levelID and quests by questItemLocation,
    /// built from the same objects as the worlds list.
    /// </summary>
    private Dictionary<GameWorlds,WorldRecord2> worldsDictionary;
    /// <summary>
    /// Becomes true only after UnlockSavedLevelsCont has applied every saved level, several frames
    /// after UnlockSavedLevels is called.
    /// </summary>
    public bool loaded;
    public bool previousIncomplete { get; set; }
    /// <summary>
    /// Set true by CompleteLevel() and false by VisitLevel, so it tells which of the two ran last.
    /// </summary>
    public bool previousNowComplete { get; set; }
    /// <summary>
    /// -1 means no road segment is recorded; GetCampScene fills it and ClearCampData resets it.
    /// </summary>
    public int roadSegmentIndex = -1;
    /// <summary>
    /// Index into the current world's overworld list; -1 means not yet resolved. GetOverworldName,
    /// GetCurrentWorldScene and GetRealCampScene depend on it.
    /// </summary>
    public int overworldIndex = -1;
    public bool debugUnlockedAll = false, debugLevels = false;
    /// <summary>
    /// Lets GetOverworldName avoid reading worldsDictionary before BuildDictionaries has finished.
    /// </summary>
    private bool dictionaryBuilt = false;


    /// <summary>
    /// The first instance becomes the persistent singleton and any later copy destroys its
    /// GameObject. The dictionaries are built in either case, so lookups work before any Start
    /// runs.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
        }
        BuildDictionaries();
    }

    /// <summary>
    /// In debug level mode, rebuilds the dictionaries and takes the world and level from
    /// GeneralGameController when it exists, so a scene started directly still has a current level.
    /// </summary>
    private void Start() {
        if (debugLevels) {
            BuildDictionaries();
            if(GeneralGameController.instance != null) {
                currentLoadedWorld = GeneralGameController.instance.currentWorld;
                currentLoadedLevel = GeneralGameController.instance.currentLevel;
            }
        }
    }

    /// <summary>
    /// Rebuilds worldsDictionary from scratch on each call. The LevelRecord and QuestRecord objects
    /// are reused, not copied, so progress flags set earlier survive a rebuild. Dictionary.Add
    /// throws on a repeated worldID, on a repeated levelID within one world, or on two quests
    /// sharing a questItemLocation.
    /// </summary>
    private void BuildDictionaries() {
        worldsDictionary = new Dictionary<GameWorlds,WorldRecord2>();

        for(int i = 0;i < worlds.Count; i++) {
            WorldRecord2 tempWorld = new WorldRecord2();
            tempWorld.worldName = worlds[i].worldName;
            tempWorld.worldID = worlds[i].worldID;
            tempWorld.worldDescription = worlds[i].worldDescription;
            tempWorld.campLoadingScene = worlds[i].campLoadingScene;
            tempWorld.levelIcon = worlds[i].levelIcon;
            tempWorld.worldIcon = worlds[i].worldIcon;
            tempWorld.campScene = worlds[i].campScene;
            tempWorld.flavorText = worlds[i].flavorText;
            tempWorld.loadingSplash = worlds[i].loadingSplash;
            tempWorld.loadingScene = worlds[i].loadingScene;
            // The overworld list is shared with the serialized record, so the show-dogs flags
            // written later land in that same list.
            tempWorld.overworld = worlds[i].overworld;
            tempWorld.initialPosition = worlds[i].initialPosition;
            tempWorld.finalWorldLevel = worlds[i].finalWorldLevel;

            Dictionary<GameLevels,LevelRecord> tempWorldLevels = new Dictionary<GameLevels,LevelRecord>();
            Dictionary<GameLevels,QuestRecord> tempWorldQuests;

            for(int o = 0;o < worlds[i].levels.Count; o++) {
                tempWorldLevels.Add(worlds[i].levels[o].levelID,worlds[i].levels[o]);
            }

            tempWorld.levels = tempWorldLevels;
            tempWorldQuests = new Dictionary<GameLevels,QuestRecord>();

            for(int u = 0;u < worlds[i].quests.Count; u++) {
                // Quests are keyed by where their item sits, so a world can hold at most one quest
                // per level.
                tempWorldQuests.Add(worlds[i].quests[u].questItemLocation,worlds[i].quests[u]);
            }

            tempWorld.quests = tempWorldQuests;
            worldsDictionary.Add(worlds[i].worldID,tempWorld);
        }

        dictionaryBuilt = true;
    }

    #region Saving
    /// <summary>
    /// Starts the restore, which is spread over several frames; check loaded before relying on the
    /// saved flags.
    /// </summary>
    public void UnlockSavedLevels() {
        StartCoroutine(UnlockSavedLevelsCont());
    }

    public void SetOverworldPosition(GameLevels level) {
        currentOverworldLevel = level;
    }

    public GameWorlds GetCurrentSelectedWorld() {
        return currentLoadedWorld;
    }

    public GameLevels GetOverworldLevel() {
        return currentOverworldLevel;
    }

    /// <summary>
    /// Returns "" until the dictionaries exist. With no cached map index, it searches for the map
    /// containing currentLoadedLevel. If no map lists that level, the index stays -1 and the list
    /// lookup throws.
    /// </summary>
    public string GetOverworldName() {
        if(dictionaryBuilt) {
            if(overworldIndex == -1) {
                GetCurrentOverworldIndex();
            }

            return worldsDictionary[currentLoadedWorld].overworld[overworldIndex].overworldName;
        } else
            return "";
    }

    /// <summary>
    /// Reads the saved world and overworld level first, rebuilds the dictionaries, then copies each
    /// level's unlocked, visited and completed state from the save. One WaitForEndOfFrame per level
    /// spreads the work: 30 levels across all worlds take 30 frames before loaded turns true.
    /// </summary>
    private IEnumerator UnlockSavedLevelsCont() {

        GameSaveDataController.instance.GetOverworldPositions(out currentLoadedWorld,out currentOverworldLevel);
        BuildDictionaries();

        for(int i = 0;i < worlds.Count; i++) {

            for(int j = 0;j < worlds[i].levels.Count; j++) {
                // The save answers whether a level is unlocked while the record stores locked,
                // hence the negation.
                worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].locked = !GameSaveDataController.instance.IsLevelUnlocked(worlds[i].worldID,worlds[i].levels[j].levelID);
                worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].visited = GameSaveDataController.instance.IsLevelVisited(worlds[i].worldID,worlds[i].levels[j].levelID);
                worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].completed = GameSaveDataController.instance.IsLevelCompleted(worlds[i].worldID,worlds[i].levels[j].levelID);

                worlds[i].levels[j].locked = worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].locked;
                worlds[i].levels[j].visited = worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].visited;
                worlds[i].levels[j].completed = worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].completed;

                // Applied after the saved values so debug mode overrides them; because the list
                // and the dictionary share the record, the list entry changes too.
                if(debugUnlockedAll) {
                    worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].locked = false;
                    worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].visited = true;
                }

                yield return new WaitForEndOfFrame();
            }
            // Quest completion for the whole world is restored at once, without yielding.
            for(int k = 0;k < worlds[i].quests.Count; k++) {
                worldsDictionary[worlds[i].worldID].quests[worlds[i].quests[k].questItemLocation].completed = GameSaveDataController.instance.IsQuestComplete(worlds[i].worldID,worlds[i].quests[k].questItemLocation);
            }
        }

        loaded = true;
    }

    public void SetCurrentWorld(GameWorlds world) {
        currentLoadedWorld = world;
    }

    public void SetCurrentOverworldIndex(int index) {
        overworldIndex = index;
    }

    /// <summary>
    /// A camp visit does not overwrite currentOverworldLevel, so GetWorldScene() still finds the
    /// map of the last non-camp level.
    /// </summary>
    public void SetCurrentLevel(GameWorlds world,GameLevels level,bool incomplete) {
        currentLoadedWorld = world;
        currentLoadedLevel = level;
        previousIncomplete = !incomplete;

        if(level != GameLevels.camp) {
            SetOverworldPosition(level);
        }
    }

    public GameLevels GetCurrentLevel() {
        return currentLoadedLevel;
    }

    /// <summary>
    /// Linear search of the serialized list, returning the record that carries display names rather
    /// than the dictionary copy; null when no world has that ID.
    /// </summary>
    public WorldRecord GetWorldRecord(GameWorlds world) {
        WorldRecord wR = null;

        for(int i = 0;i < worlds.Count; i++) {
            if(worlds[i].worldID == world) {
                wR = worlds[i];
                break;
            }
        }

        return wR;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a world that is not in the list.
    /// </summary>
    public WorldRecord2 GetWorld2Record(GameWorlds world) {
        return worldsDictionary[world];
    }

    /// <summary>
    /// Returns null for an unknown level, but the world itself must exist in the dictionary.
    /// </summary>
    public LevelRecord GetLevelRecord(GameWorlds world,GameLevels level) {

        LevelRecord lR = null;

        if(worldsDictionary[world].levels.ContainsKey(level)) {
            lR = worldsDictionary[world].levels[level];
        }

        return lR;
    }

    /// <summary>
    /// Reads the cached map index only and returns "" when none is set.
    /// </summary>
    public string GetCurrentWorldScene() {
        if(overworldIndex == -1) {
        
            return "";
        
        }
        return worldsDictionary[currentLoadedWorld].overworld[overworldIndex].sceneName;
    }

    /// <summary>
    /// Clears the cached index, then searches every map of the current world for the level, keeping
    /// the first match and setting overworldIndex to it. If nothing matches, the name from the
    /// previously cached map is returned and the index is left at -1. For example, with index 1
    /// cached and an unlisted level, map 1's scene comes back and the index becomes -1.
    /// </summary>
    public string GetCurrentWorldScene(GameLevels level) {
        string worldName = "";

        if(overworldIndex != -1) {
            worldName = worldsDictionary[currentLoadedWorld].overworld[overworldIndex].sceneName;
            overworldIndex = -1;
        }

        for(int j = 0;j < worldsDictionary[currentLoadedWorld].overworld.Count; j++) {

            for(int k = 0;k < worldsDictionary[currentLoadedWorld].overworld[j].levelsContained.Count; k++) {

                if(worldsDictionary[currentLoadedWorld].overworld[j].levelsContained[k] == level) {

                    worldName = worldsDictionary[currentLoadedWorld].overworld[j].sceneName;
                    overworldIndex = j;
                    break;
                }
            }

            if(overworldIndex != -1) {
                break;
            }
        }

        return worldName;
    }

    /// <summary>
    /// Sets overworldIndex to a map that lists currentLoadedLevel and leaves it unchanged when none
    /// does. The outer loop keeps scanning after a match, so when several maps list the level, the
    /// last one is kept.
    /// </summary>
    public void GetCurrentOverworldIndex() {

        for(int j = 0;j < worldsDictionary[currentLoadedWorld].overworld.Count; j++) {

            for(int k = 0;k < worldsDictionary[currentLoadedWorld].overworld[j].levelsContained.Count; k++) {

                if(worldsDictionary[currentLoadedWorld].overworld[j].levelsContained[k] == currentLoadedLevel) {

                    overworldIndex = j;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same search as GetCurrentWorldScene(level) but without side effects: returns the first map
    /// index containing the level, or -1.
    /// </summary>
    public int GetCurrentWorldIndex(GameLevels level) {
        int worldIndex = -1;

        for(int j = 0;j < worldsDictionary[currentLoadedWorld].overworld.Count; j++) {

            for(int k = 0;k < worldsDictionary[currentLoadedWorld].overworld[j].levelsContained.Count; k++) {

                if(worldsDictionary[currentLoadedWorld].overworld[j].levelsContained[k] == level) {

                    worldIndex = j;
                    break;
                }
            }

            if(worldIndex != -1) {
                break;
            }
        }

        return worldIndex;
    }

    /// <summary>
    /// Looks in the given world rather than the current one and changes no state; returns "" when
    /// no map lists the level.
    /// </summary>
    public string GetWorldScene(GameWorlds world,GameLevels level) {
        string worldName = "";

        for(int j = 0;j < worldsDictionary[world].overworld.Count; j++) {

            for(int k = 0;k < worldsDictionary[world].overworld[j].levelsContained.Count; k++) {

                if(worldsDictionary[world].overworld[j].levelsContained[k] == level) {

                    worldName = worldsDictionary[world].overworld[j].sceneName;
                    break;
                }
            }

            if(worldName != "") {
                break;
            }
        }

        return worldName;
    }

    /// <summary>
    /// Finds the map holding currentOverworldLevel, caches its index in overworldIndex and returns
    /// its scene name. Returns "" with the index untouched when no map holds that level.
    /// </summary>
    public string GetWorldScene() {
        string worldName = "";

        for(int j = 0;j < worldsDictionary[currentLoadedWorld].overworld.Count; j++) {

            for(int k = 0;k < worldsDictionary[currentLoadedWorld].overworld[j].levelsContained.Count; k++) {

                if(worldsDictionary[currentLoadedWorld].overworld[j].levelsContained[k] == currentOverworldLevel) {

                    worldName = worldsDictionary[currentLoadedWorld].overworld[j].sceneName;
                    overworldIndex = j;
                    break;
                }
            }

            if(worldName != "") {
                break;
            }
        }

        return worldName;
    }

    public string GetWorldName(GameWorlds world) {
        string worldName = "";

        if(worldsDictionary != null) {
            worldName = worldsDictionary[world].worldName;
        }

        return worldName;
    }

    /// <summary>
    /// For camp, the scene comes from GetRealCampScene, which needs overworldIndex to be set; any
    /// other level must be in the current world's dictionary.
    /// </summary>
    public string GetCurrentLevelScene() {
        string tempScene = "";
        if(worldsDictionary != null) {
            if(currentLoadedLevel == GameLevels.camp) {
                tempScene = GetRealCampScene(currentLoadedWorld);
            } else {
                tempScene = worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].levelScene;
            }
        }

        return tempScene;
    }

    public string GetCurrentLevelName(GameWorlds world,GameLevels level) {
        string tempScene = "";

        if(worldsDictionary != null) {
            tempScene = worldsDictionary[world].levels[level].levelName;
        }

        return tempScene;
    }

    public string GetLevelScene(GameWorlds world,GameLevels level) {
        return worldsDictionary[world].levels[level].levelScene;
    }

    /// <summary>
    /// camp has no LevelRecord, so its loading scene comes from the world record.
    /// </summary>
    public string GetLoadingScene(GameWorlds world,GameLevels level) {
        string tempScene = "";

        if(level == GameLevels.camp) {
            tempScene = worldsDictionary[world].campLoadingScene;
        } else {
            tempScene = worldsDictionary[world].levels[level].loadingScene;
        }

        return tempScene;
    }

    /// <summary>
    /// Unlike GetCurrentLevelName, returns "" for a level missing from the world instead of
    /// throwing.
    /// </summary>
    public string GetLevelName(GameWorlds world,GameLevels level) {
        string tempScene = "";

        if(worldsDictionary != null && worldsDictionary[world].levels.ContainsKey(level)) {

            tempScene = worldsDictionary[world].levels[level].levelName;

        }
        return tempScene;
    }

    public Sprite GetWorldIcon(GameWorlds world) {
        return worldsDictionary[world].worldIcon;
    }

    public Sprite GetWorldLevelIcon(GameWorlds world) {
        return worldsDictionary[world].levelIcon;
    }

    /// <summary>
    /// Marks the current level complete in memory, and also in the save when a save controller
    /// exists.
    /// </summary>
    public void CompleteLevel() {
        worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].completed = true;
        if(GameSaveDataController.instance != null) {
            GameSaveDataController.instance.CompleteLevel(currentLoadedWorld,currentLoadedLevel);
        }
        previousNowComplete = true;
    }

    public void CompleteLevel(GameWorlds world,GameLevels level) {
        worldsDictionary[world].levels[level].completed = true;
        if(GameSaveDataController.instance != null) {
            GameSaveDataController.instance.CompleteLevel(world,level);
        }
    }

    /// <summary>
    /// Unlocks every level named in the current level's unlocks list, within the current world; an
    /// entry that is not in that world's levels throws KeyNotFoundException.
    /// </summary>
    public void UnlockLevels() {

        for(int i = 0;i < worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].unlocks.Count; i++) {
            worldsDictionary[currentLoadedWorld].levels[worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].unlocks[i]].locked = false;
            if(GameSaveDataController.instance != null) {
                GameSaveDataController.instance.UnlockLevel(currentLoadedWorld,worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].unlocks[i]);
            }
        }
    }

    public void UnlockLevels(GameWorlds world,GameLevels level) {
        for(int i = 0;i < worldsDictionary[world].levels[level].unlocks.Count; i++) {
            worldsDictionary[world].levels[worldsDictionary[world].levels[level].unlocks[i]].locked = false;
            if(GameSaveDataController.instance != null) {
                GameSaveDataController.instance.UnlockLevel(world,worldsDictionary[world].levels[level].unlocks[i]);
            }
        }
    }

    /// <summary>
    /// The debug flag returns before any lookup, so it gives true even for levels that are not in
    /// the dictionary.
    /// </summary>
    public bool IsLevelUnlocked(GameWorlds world,GameLevels level) {
        if(debugUnlockedAll) {
            return true;
        }
        return !worldsDictionary[world].levels[level].locked;
    }

    /// <summary>
    /// True when any level in the unlocks list is open; an empty list gives false.
    /// </summary>
    public bool IsNextLevelUnlocked(GameWorlds world,GameLevels level) {

        for(int i = 0;i < worldsDictionary[world].levels[level].unlocks.Count; i++) {
            if(IsLevelUnlocked(world,worldsDictionary[world].levels[level].unlocks[i])) {
                return true;
            }
        }

        return false;
    }

    public void VisitLevel(GameWorlds world,GameLevels level) {
        worldsDictionary[currentLoadedWorld].levels[level].visited = true;
        if(GameSaveDataController.instance != null) {
            GameSaveDataController.instance.VisitLevel(world,level);
        }
        previousNowComplete = false;
    }

    public bool IsLevelVisited(GameWorlds world,GameLevels level) {
        return worldsDictionary[world].levels[level].visited;
    }

    /// <summary>
    /// Mirrors IsNextLevelUnlocked for the visited flag, but without the debug override.
    /// </summary>
    public bool IsNextLevelVisited(GameWorlds world,GameLevels level) {

        for(int i = 0;i < worldsDictionary[world].levels[level].unlocks.Count; i++) {
            if(IsLevelVisited(world,worldsDictionary[world].levels[level].unlocks[i])) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Taken from the world's first quest; exit6 comes back when the world is missing or has no
    /// quests.
    /// </summary>
    public GameLevels GetQuestGiver(GameWorlds world) {
        GameLevels gL = GameLevels.exit6;

        for(int i = 0;i < worlds.Count; i++) {
            if(worlds[i].worldID == world && worlds[i].quests.Count > 0) {
                gL = worlds[i].quests[0].questGiver;
            }
        }

        return gL;
    }

    public int GetQuestTotal(GameWorlds world) {
        return worldsDictionary[world].quests.Count;
    }

    public QuestRecord GetQuestRecord() {
        return GetQuestRecord(currentLoadedWorld,currentLoadedLevel);
    }

    public QuestRecord GetQuestRecord(GameWorlds world,GameLevels level) {
        QuestRecord qR = null;

        if(worldsDictionary[world].quests.ContainsKey(level)) {
            qR = worldsDictionary[world].quests[level];
        }

        return qR;
    }

    /// <summary>
    /// Returns the first quest from the serialized list, or null when no world has that ID.
    /// </summary>
    public QuestRecord GetFirstQuestRecord(GameWorlds world) {
        QuestRecord qR = null;

        for(int i = 0;i < worlds.Count; i++) {
            if(worlds[i].worldID == world) {
                qR = worlds[i].quests[0];
            }
        }

        return qR;
    }

    public void CompleteQuest(GameWorlds world,GameLevels level) {
        worldsDictionary[currentLoadedWorld].quests[level].completed = true;
        if(GameSaveDataController.instance != null) {
            GameSaveDataController.instance.CompleteLevelQuest(world,level);
        }
    }

    public bool IsQuestComplete(GameWorlds world,GameLevels level) {
        return worldsDictionary[currentLoadedWorld].quests.ContainsKey(level) && worldsDictionary[currentLoadedWorld].quests[level].completed;
    }

    /// <summary>
    /// A world that is missing or has no quests counts as complete; otherwise the scan stops at the
    /// first incomplete quest.
    /// </summary>
    public bool IsFullQuestComplete(GameWorlds world) {
        bool complete = true;

        for(int i = 0;i < worlds.Count; i++) {
            if(worlds[i].worldID == world) {
                for(int j = 0;j < worlds[i].quests.Count; j++) {
                    if(!IsQuestComplete(world,worlds[i].quests[j].questItemLocation)) {
                        complete = false;
                        break;
                    }
                }

                break;
            }
        }

        return complete;
    }

    /// <summary>
    /// For every quest of every world, builds a randomizedConditions array the same length as
    /// conditions, with entry k derived from conditions[k] by DogOrder. DogOrder.instance must
    /// exist before this runs.
    /// </summary>
    public void SetRandomizedQuestConditions() {
        for(int i = 0;i < worlds.Count; i++) {
            for(int j = 0;j < worlds[i].quests.Count; j++) {
                DogRace[] tempC = worldsDictionary[worlds[i].worldID].quests[worlds[i].quests[j].questItemLocation].conditions;
                worldsDictionary[worlds[i].worldID].quests[worlds[i].quests[j].questItemLocation].randomizedConditions = new DogRace[tempC.Length];

                for(int k = 0;k < tempC.Length; k++) {

                    worldsDictionary[worlds[i].worldID].quests[worlds[i].quests[j].questItemLocation].randomizedConditions[k] = DogOrder.instance.GetRamdomizedRace(tempC[k]);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Order matters: the map index is resolved and the level remembered while currentLoadedLevel
    /// is still the real level, and only then does the current level switch to camp. When already
    /// in camp, prevLoadedLevel keeps the level from before camp. Needs OverworldRoadGrid and
    /// OverworldGridMovement instances.
    /// </summary>
    public string GetCampScene(GameWorlds world) {
        roadSegmentIndex = OverworldRoadGrid.instance.GetSegmentIndex(OverworldGridMovement.instance.currentSegment);

        int worldIndex = GetCurrentWorldIndex(currentLoadedLevel);
        if(worldIndex != -1) {
            overworldIndex = worldIndex;
        }
        if(currentLoadedLevel != GameLevels.camp) {
            prevLoadedLevel = currentLoadedLevel;
        }

        SetCurrentLevel(currentLoadedWorld,GameLevels.camp,false);

        return worldsDictionary[currentLoadedWorld].campLoadingScene;
    }

    /// <summary>
    /// A non-blank overworldCamp on the current map replaces the world's camp scene; overworldIndex
    /// must point at a valid map.
    /// </summary>
    public string GetRealCampScene(GameWorlds world) {

        if(!string.IsNullOrWhiteSpace(worldsDictionary[world].overworld[overworldIndex].overworldCamp)) {
            return worldsDictionary[world].overworld[overworldIndex].overworldCamp;
        } else {
            return worldsDictionary[world].campScene;
        }
    }

    /// <summary>
    /// Restores the three camp values to their field defaults.
    /// </summary>
    public void ClearCampData() {

        overworldIndex = -1;
        roadSegmentIndex = -1;
        prevLoadedLevel = GameLevels.extra6;
    }

    /// <summary>
    /// seenCutscenes starts at -1 in every LevelRecord; these accessors read and write it without
    /// touching the save.
    /// </summary>
    public int GetCutsceneSkipIndex(GameWorlds world,GameLevels level) {
        return worldsDictionary[world].levels[level].seenCutscenes;
    }

    public void SetCutsceneSkipIndex(GameWorlds world,GameLevels level,int index) {
        worldsDictionary[world].levels[level].seenCutscenes = index;
    }

    public int GetCutsceneSkipIndex() {
        return worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].seenCutscenes;
    }

    public void SetCutsceneSkipIndex(int index) {
        worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].seenCutscenes = index;
    }

    /// <summary>
    /// Maps are addressed by their index in the world's overworld list, the same index that
    /// overworldIndex stores.
    /// </summary>
    public bool GetOverworldShowDogs(GameWorlds world,int index) {
        return worldsDictionary[world].overworld[index].showDogsOnEntry;
    }

    public void SetOverworldShowDogs(GameWorlds world,int index,bool show) {
        worldsDictionary[world].overworld[index].showDogsOnEntry = show;
    }

    public bool GetOverworldDogsShown(GameWorlds world,int index) {
        return worldsDictionary[world].overworld[index].dogsShown;
    }

    public void SetOverworldDogsShown(GameWorlds world,int index,bool show) {
        worldsDictionary[world].overworld[index].dogsShown = show;
    }

    public GameLevels GetWorldFinalLevel(GameWorlds world) {
        return worldsDictionary[world].finalWorldLevel;
    }

    public bool IsFinalLevel(GameWorlds world,GameLevels level) {
        return worldsDictionary[world].levels[level].finalLevel;
    }
}

/// <summary>
/// Inspector-edited description of one world; BuildDictionaries copies it into a WorldRecord2,
/// except worldNameDisplay, which only this class holds.
/// </summary>
[System.Serializable]
public class WorldRecord {
    [Header("World")]
    public string worldNameDisplay;
    public string worldName;
    public GameWorlds worldID;
    [TextArea]
    public string worldDescription;
    [TextArea]
    public string flavorText;
    public Sprite loadingSplash;
    public Sprite levelIcon;
    [Tooltip("As shown on the doggopedia")]
    public Sprite worldIcon;
    public string loadingScene;
    public string campLoadingScene;
    public string campScene;
    /// <summary>
    /// Each map lists the levels it contains, and every scene and map-index lookup searches these
    /// lists.
    /// </summary>
    public List<OverworldMaps> overworld;
    public Vector3 initialPosition;
    public GameLevels finalWorldLevel;
    public List<LevelRecord> levels;
    public List<QuestRecord> quests;
}

/// <summary>
/// Lookup form of WorldRecord used at runtime, with levels keyed by levelID and quests keyed by
/// questItemLocation.
/// </summary>
[System.Serializable]
public class WorldRecord2 {
    [Header("World")]
    public string worldName;
    public GameWorlds worldID;
    [TextArea]
    public string worldDescription;
    [TextArea]
    public string flavorText;
    public Sprite loadingSplash;
    public Sprite levelIcon;
    public Sprite worldIcon;
    public string loadingScene;
    public string campLoadingScene;
    public string campScene;
    public List<OverworldMaps> overworld;
    public Vector3 initialPosition;
    public GameLevels finalWorldLevel;
    public Dictionary<GameLevels,LevelRecord> levels;
    public Dictionary<GameLevels,QuestRecord> quests;
}

/// <summary>
/// The serialized list and the dictionary share these objects, so the locked, visited and completed
/// flags here are the runtime progress state.
/// </summary>
[System.Serializable]
public class LevelRecord {
    [Header("Level")]
    public string levelNameDisplay;
    public string levelName;
    public GameLevels levelID;
    public levelType levelType;
    public bool locked = false;
    public bool visited = false;
    public bool completed = false;
    public bool ignoreInfoScreen = false;
    [TextArea]
    public string levelDescription;
    [TextArea]
    public string flavorText;
    public AssetReference loadingSplashAddress;
    public AssetReference enemiesPreviewAdress;
    public AssetReference newEnemiesPreviewAdress;
    public string loadingScene;
    public string levelScene;
    public bool finalLevel = false;
    public int seenCutscenes = -1;
    public string[] starsDescription;
    /// <summary>
    /// Levels in the same world that UnlockLevels opens when this one is finished.
    /// </summary>
    public List<GameLevels> unlocks;
    public List<EnemyType> enemies;
    public List<EnemyType> newEnemies;
}

[System.Serializable]
public class QuestRecord {
    [Header("Quest")]
    public string questName;
    public string questFlavor;
    public string questID;
    public Sprite questImage;
    public ItemCategories itemType;
    public GameLevels questGiver;
    public GameLevels questItemLocation;
    public DogRace[] conditions;
    /// <summary>
    /// Filled at runtime by SetRandomizedQuestConditions, one entry per conditions entry.
    /// </summary>
    [HideInInspector]
    public DogRace[] randomizedConditions;
    public bool completed;

}

[System.Serializable]
public class OverworldMaps {
    public string sceneName;
    public string overworldName;
    [TextArea]
    public string overworldDescription;

    [Tooltip("Overwrites world camp if filled")]
    public string overworldCamp;

    public List<GameLevels> levelsContained;
    /// <summary>
    /// Runtime flags that the overworld show-dogs accessors read and write by map index.
    /// </summary>
    public bool showDogsOnEntry;
    public bool dogsShown;
}
