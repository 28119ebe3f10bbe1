/*
 * Tests that walk a level from the map through its exit, then retry it and go on past it.
 * StartOnTheMap builds the controllers and opens the map, and both tests then drive them through
 * their static instance fields. In the first test a sceneLoaded handler builds Farm's objects as
 * soon as the door loads that scene. The handler must be subscribed before the door is activated,
 * and it is removed in the finally block so later tests do not get Farm objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Entering a level (GoToLevel), its start (GameController, LevelFirstVisitValidation), leaving it
// through its exit (ExitToOverworldTrigger), retrying after a defeat and going on after a victory
// (GeneralGameController).
public class LevelFlowTests : EngineTest
{
    // The persistent objects with save slot 0 in use, and the map scene with its fader.
    static void StartOnTheMap()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        // The only level record links level1 to the Farm scene, which the door in the first test
        // loads.
        Worlds(new LevelRecord { levelID = GameLevels.level1, levelName = "Farm", levelScene = "Farm" });
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        // Slot 0 is restarted so the visit count that the first test reads from save0.json starts
        // from this fresh state.
        save.RestartSaveData(0);
        save.SetOverworldPosition(GameWorlds.world1, GameLevels.level1);
        Engine.Run(3);
        SceneManager.LoadScene("World1Map");
        // The fader is created after the map loads so that it sits in World1Map.
        Fader();
    }

    /// <summary>
    /// Only the player box gets a body. It is kinematic and has no gravity, so it stays wherever
    /// the test places it while trigger contacts with the exit are still reported.
    /// </summary>
    static GameObject Box(string name, Vector3 position, bool body)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().isTrigger = true;
        if (body)
        {
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
        }
        return go;
    }

    [Fact]
    public void ALevelEnteredFromTheMapStartsPlayAndItsExitReturnsToTheMapSavingTheVisit()
    {
        GameObject firstVisitTutorial = null;
        Player player = null;
        // The handler runs for every scene load, so it does nothing unless the scene is Farm.
        Action<Scene, LoadSceneMode> farmScene = (scene, mode) =>
        {
            if (scene.name != "Farm") return;
            Fader();
            Scenes.Make<GameController>("GameController", g => g.rescuedDogsInLevel = new DogData[0]);
            // The tutorial starts inactive, so the later activeSelf check shows that
            // LevelFirstVisitValidation switched it on for a first visit.
            firstVisitTutorial = new GameObject("FirstVisitTutorial");
            firstVisitTutorial.SetActive(false);
            GameObject tutorial = firstVisitTutorial;
            Scenes.Make<LevelFirstVisitValidation>("FirstVisit", v =>
            {
                v.activateIfLevelFirstVisit = new[] { tutorial };
                v.deactivateIfLevelFirstVisit = new GameObject[0];
                v.activateIfNotLevelFirstVisit = new GameObject[0];
                v.deactivateIfNotLevelFirstVisit = new GameObject[0];
            });
            // The exit sits at x = 20 and the player at the origin, so the two only overlap once
            // the test moves the player.
            Box("Exit", new Vector3(20, 0, 0), false).AddComponent<ExitToOverworldTrigger>();
            player = Box("Player", Vector3.zero, true).AddComponent<Player>();
        };
        SceneManager.sceneLoaded += farmScene;
        try
        {
            StartOnTheMap();
            GeneralGameController.instance.currentWorld = GameWorlds.world1;
            GeneralGameController.instance.currentLevel = GameLevels.level1;
            // The door's level is set while the object is inactive, so GoToLevel already has it
            // when it is enabled; Farm is active two steps later.
            GameObject door = new GameObject("FarmDoor");
            door.SetActive(false);
            door.AddComponent<GoToLevel>().level = GameLevels.level1;
            door.SetActive(true);
            Engine.Run(2);
            Assert.Equal("Farm", SceneManager.GetActiveScene().name);

            // The start is delayed: it has not happened 30 steps after the load but has by 40
            // steps later.
            Engine.Run(30);
            Assert.False(GameController.instance.gameStarted);
            Engine.Run(40);
            Assert.True(GameController.instance.gameStarted);
            Assert.True(firstVisitTutorial.activeSelf);

            player.transform.position = new Vector3(20, 0, 0);
            Engine.Run(3);

            Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
            string file = Path.Combine(dataFolder, "save0.json");
            GameSaveData saved = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(file));
            // If the save has no entry for this world and level, Find returns null and reading
            // visits fails the test.
            LevelsData farm = saved.levels.Find(l => l.world == GameWorlds.world1 && l.level == GameLevels.level1);
            Assert.Equal(2, farm.visits);
        }
        finally
        {
            SceneManager.sceneLoaded -= farmScene;
        }
    }

    [Fact]
    public void RetryReloadsTheLevelOnceAndContinueGoesToTheNamedSceneOnlyOnce()
    {
        StartOnTheMap();
        WorldDatabase.instance.SetCurrentLevel(GameWorlds.world1, GameLevels.level1, false);
        SceneManager.LoadScene("Farm");
        UIDefeatedScreen defeat = Scenes.Make<UIDefeatedScreen>("UIDefeatedScreen");
        // Setting game over gives Retry a defeat to clear, which is checked after the reload.
        GeneralGameController.instance.gameOver = true;

        // The captured log is cleared so that the single-match check counts only the loads caused
        // by the two Retry calls.
        output.GetStringBuilder().Clear();
        defeat.Retry();
        defeat.Retry();
        Engine.Run(3);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.ToString(), "scene loaded: Farm"));
        Assert.False(GeneralGameController.instance.restarting);
        Assert.False(GeneralGameController.instance.IsGameOver());

        // A victory may name the scene that follows; the next Continue goes back to the map.
        GeneralGameController.instance.nextScene = "Cutscene";
        // The active scene is checked right after each NextLevel call, so nextScene is followed
        // once and the second call returns to the map.
        GeneralGameController.instance.NextLevel();
        Assert.Equal("Cutscene", SceneManager.GetActiveScene().name);
        GeneralGameController.instance.NextLevel();
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
    }
}
