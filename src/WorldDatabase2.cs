/*
 * Holds a reduced copy of the world data as a persistent singleton: level dictionaries per world,
 * the current world and level, and saved lock state. BuildDictionaries copies only some
 * WorldRecord fields and leaves quests unset, so only level lookups work here. UnlockSavedLevels
 * restores locked flags one level per frame, and UnlockLevels unlocks levels and writes the save.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldDatabase2 : MonoBehaviour {

    public static WorldDatabase2 instance;
    public List<WorldRecord> worlds;

    private GameWorlds currentLoadedWorld;
    private GameLevels currentLoadedLevel;
    private Dictionary<GameWorlds,WorldRecord2> worldsDictionary;

    public Vector3 lastOverworldPosition { get; set; }
    public Vector3 lastOverworldRotation { get; set; }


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
    /// LevelRecords are reused rather than copied, and a repeated levelID or worldID makes
    /// Dictionary.Add throw.
    /// </summary>
    private void BuildDictionaries() {
        worldsDictionary = new Dictionary<GameWorlds,WorldRecord2>();

        for(int i = 0;i < worlds.Count; i++) {
            WorldRecord2 tempWorld = new WorldRecord2();
            tempWorld.worldName = worlds[i].worldName;
            tempWorld.worldID = worlds[i].worldID;
            tempWorld.worldDescription = worlds[i].worldDescription;
            tempWorld.flavorText = worlds[i].flavorText;
            tempWorld.loadingSplash = worlds[i].loadingSplash;
            tempWorld.loadingScene = worlds[i].loadingScene;
            tempWorld.overworld = worlds[i].overworld;
            tempWorld.initialPosition = worlds[i].initialPosition;
            Dictionary<GameLevels,LevelRecord> tempWordLevels = new Dictionary<GameLevels,LevelRecord>();

            for(int j = 0;j < worlds[i].levels.Count; j++) {

                tempWordLevels.Add(worlds[i].levels[j].levelID,worlds[i].levels[j]);
            }

            tempWorld.levels = tempWordLevels;
            worldsDictionary.Add(worlds[i].worldID,tempWorld);
        }

    }

    #region Saving
    public void UnlockSavedLevels() {
        StartCoroutine(UnlockSavedLevelsCont());
    }

    /// <summary>
    /// Yields after each level, so the locked flags settle over as many frames as there are levels.
    /// </summary>
    System.Collections.IEnumerator UnlockSavedLevelsCont() {

        for(int i = 0;i < worlds.Count; i++) {

            for(int j = 0;j < worlds[i].levels.Count; j++) {
                worldsDictionary[worlds[i].worldID].levels[worlds[i].levels[j].levelID].locked = !GameSaveDataController.instance.IsLevelUnlocked(worlds[i].worldID,worlds[i].levels[j].levelID);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void SetCurrentLevel(GameWorlds world,GameLevels level) {
        currentLoadedWorld = world;
        currentLoadedLevel = level;
    }

    public WorldRecord2 GetWorldRecord(GameWorlds world) {
        return worldsDictionary[world];
    }

    /// <summary>
    /// Throws KeyNotFoundException for a missing level, where WorldDatabase's version returns null.
    /// </summary>
    public LevelRecord GetLevelRecord(GameWorlds world,GameLevels level) {
        return worldsDictionary[world].levels[level];
    }

    public string GetCurrentWorldScene() {
        return "";
    }

    public string GetCurrentLevelScene() {
        return worldsDictionary[currentLoadedWorld].levels[currentLoadedLevel].levelScene;
    }

    public string GetScene(GameWorlds world,GameLevels level) {
        return "";
    }

    /// <summary>
    /// Requires GameSaveDataController.instance; each target level is unlocked in the save, and the
    /// save is written once after the loop.
    /// </summary>
    public void UnlockLevels(GameWorlds world,GameLevels level) {
        for(int i = 0;i < worldsDictionary[world].levels[level].unlocks.Count; i++) {
            worldsDictionary[world].levels[worldsDictionary[world].levels[level].unlocks[i]].locked = false;
            GameSaveDataController.instance.UnlockLevel(world,worldsDictionary[world].levels[level].unlocks[i]);
        }
        GameSaveDataController.instance.SaveData();
    }
    #endregion
}
