/*
 * Checks how the overworld van moves along the road and what the player can do at a stop, by
 * building a small map and driving the engine frame by frame with simulated pad input. Map loads
 * the world's map scene from the WorldDatabase, adds the interaction, UI, messages handler, a
 * three-segment road grid and two level markers, and returns the van. BriefingMap builds on Map
 * with tower and skill databases and gives the Farm marker intro content. Each test reads
 * singletons that this setup created (UIOverworld, WorldDatabase, OverworldHandler,
 * OverworldInteraction), so every assertion runs after Map. Tests set the Horizontal axis back to
 * 0 after a few frames so the van gets a single push.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static OverworldScene;

// The van on the overworld road grid: the player's direction (Rewired "Horizontal") starts it at a
// stop, it follows the road to the next stop, and its trigger selects the level standing there. At a
// stop the camp action enters the camp, the equip action opens the dog-equip canvas, and Confirm
// shows a new level's briefing before its preview.
public class OverworldMovementTests : EngineTest
{
    /// <summary>
    /// Level name and scene name are the same string, so a test can compare the active scene's name
    /// with the level it expects. The asset references are empty and there are no star
    /// descriptions.
    /// </summary>
    static LevelRecord Level(GameLevels id, string scene)
    {
        return new LevelRecord
        {
            levelID = id,
            levelName = scene,
            levelScene = scene,
            enemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
            newEnemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
            starsDescription = new string[0],
        };
    }

    // World 1 with one map holding level 1 (Farm) and level 2 (Mill), a second map, and the camp.
    static WorldRecord World1()
    {
        // Because level1 and level2 sit in the first map's levelsContained,
        // SetOverworldPosition(level1) makes GetWorldScene return "World1Map". The second map
        // holds level3, and the tests reach it only through a road's changeScene.
        return new WorldRecord
        {
            worldID = GameWorlds.world1,
            worldName = "World 1",
            campLoadingScene = "CampLoading",
            campScene = "Camp",
            overworld = new List<OverworldMaps>
            {
                new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1, GameLevels.level2 } },
                new OverworldMaps { sceneName = "World1Hills", levelsContained = new List<GameLevels> { GameLevels.level3 } },
            },
            levels = new List<LevelRecord> { Level(GameLevels.level1, "Farm"), Level(GameLevels.level2, "Mill"), Level(GameLevels.level3, "Hills") },
            quests = new List<QuestRecord>(),
        };
    }

    /// <summary>
    /// A segment placed on the x axis with no neighbours yet. The empty arrays mean it changes no
    /// scene and toggles no objects on entry, unless a test sets changeScene afterwards, as the
    /// map-change test does.
    /// </summary>
    static OverworldRoadSegment Segment(string name, float x, bool stop)
    {
        OverworldRoadSegment s = Scenes.Make<OverworldRoadSegment>(name, seg =>
        {
            seg.stopPoint = stop;
            seg.changeScene = new RoadSegment[0];
            seg.activateOnSegmentEnter = new GameObject[0];
            seg.deactivateOnSegmentEnter = new GameObject[0];
        });
        s.transform.position = new Vector3(x, 0, 0);
        return s;
    }

    /// <summary>
    /// A level marker for world1 at x, with a trigger collider. The van's trigger meeting it is
    /// what selects its level, which the first test checks by entering the level once the van
    /// reaches the Mill stop.
    /// </summary>
    static OverworldElement Element(GameLevels level, float x)
    {
        return Scenes.Make<OverworldElement>("Stage " + level, e =>
        {
            e.world = GameWorlds.world1;
            e.level = level;
            e.transform.position = new Vector3(x, 0, 0);
            e.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        });
    }

    // The map, opened as the world's loading scene opens it: stop Farm (x 0) - road (x 5) - stop Mill
    // (x 10), the van on the Farm stop.
    static OverworldGridMovement Map(out OverworldRoadSegment farm, out OverworldRoadSegment road, out OverworldRoadSegment mill)
    {
        // The persistent controllers and the world database are made before the map scene loads.
        // Current world world1 with overworld position level1 is what chooses the scene that
        // LoadScene opens.
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        WorldDatabase worlds = Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord> { World1() });
        worlds.SetCurrentWorld(GameWorlds.world1);
        worlds.SetOverworldPosition(GameLevels.level1);

        SceneManager.LoadScene(worlds.GetWorldScene());
        Scenes.Make<EventSystem>("EventSystem");
        Fader();
        Scenes.Make<OverworldHandler>("OverworldHandler", h => h.currentWorld = GameWorlds.world1);
        Interaction();
        OverworldUI();
        // The OK button returned by TipCard is discarded here. The briefing test clicks the card's
        // Button directly instead.
        Scenes.Make<UIOverworldMessagesHandler>("UIOverworldMessagesHandler", h => h.tipCard = TipCard(out _));

        // Only the two ends are stop points, so the van passes through the road segment at x 5 and
        // carries on to the Mill at x 10.
        farm = Segment("Farm stop", 0, true);
        road = Segment("Road", 5, false);
        mill = Segment("Mill stop", 10, true);
        // Links are set both ways: east for driving right from the Farm, west for the way back.
        farm.east = road;
        road.west = farm;
        road.east = mill;
        mill.west = road;
        // Locals are needed because C# does not let the lambda below capture out parameters.
        OverworldRoadSegment f = farm, r = road, m = mill;
        Scenes.Make<OverworldRoadGrid>("OverworldRoadGrid", g =>
        {
            // Only the stops are key segments, each tied to its level. allSegments is ordered
            // Farm, road, Mill, so the Mill stop is index 2, the value the camp test expects in
            // roadSegmentIndex.
            g.keySegments = new List<RoadSegment>
            {
                new RoadSegment { segment = f, level = GameLevels.level1 },
                new RoadSegment { segment = m, level = GameLevels.level2 },
            };
            g.allSegments = new List<OverworldRoadSegment> { f, r, m };
        });
        // The markers stand at the same x as the stops. BriefingMap takes elements[0] as the Farm
        // marker.
        OverworldElement[] elements = { Element(GameLevels.level1, 0), Element(GameLevels.level2, 10) };
        Scenes.Make<OverworldElementHandler>("OverworldElementHandler", h => h.elements = elements);

        // The van is made last, after the grid and markers exist, and starts at the origin, on the
        // Farm stop.
        return Van();
    }

    [Fact]
    public void PushingRightDrivesTheVanAlongTheRoadToTheNextStopAndSelectsItsLevel()
    {
        OverworldGridMovement van = Map(out _, out _, out OverworldRoadSegment mill);
        // 75 frames let the map settle. By then the van counts as standing at a stop, so the camp
        // prompt shows.
        Engine.Run(75);
        Assert.True(UIOverworld.instance.campPrompt.activeSelf);
        Assert.Equal(Vector3.zero, van.transform.position);

        // Three frames of right input are enough to start the van. The input is then released, so
        // the rest of the trip comes from the van following the road.
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(3);
        Pad.SetAxis("Horizontal", 0f);
        Assert.False(UIOverworld.instance.campPrompt.activeSelf);
        Assert.True(van.graphic_right.activeSelf);

        // 70 more frames cover the 10 units to the Mill stop, where the prompt shows again.
        Engine.Run(70);
        Assert.Equal(mill.transform.position, van.transform.position);
        Assert.Same(mill, van.currentSegment);
        Assert.True(UIOverworld.instance.campPrompt.activeSelf);

        // The stop's trigger selected level 2: entering now opens the Mill.
        OverworldHandler.instance.EnterLevel();
        // Two frames are enough for the Mill scene to become active.
        Engine.Run(2);
        Assert.Equal("Mill", SceneManager.GetActiveScene().name);
        Assert.Equal(GameLevels.level2, WorldDatabase.instance.GetOverworldLevel());
    }

    [Fact]
    public void TheVanStaysWhileAScreenIsOpenOrTheRoadIsClosed()
    {
        OverworldGridMovement van = Map(out OverworldRoadSegment farm, out OverworldRoadSegment road, out _);
        Engine.Run(75);

        // While interacting is set, right input held for 40 frames must leave the van on the Farm
        // stop.
        OverworldInteraction.instance.interacting = true;
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(40);
        Assert.Same(farm, van.currentSegment);
        Assert.False(van.move);

        // A road whose object is switched off (a path not opened yet) counts as missing.
        OverworldInteraction.instance.interacting = false;
        // With the road switched off, held input still leaves the van stopped and its prompt
        // showing.
        road.gameObject.SetActive(false);
        Engine.Run(40);
        Assert.Same(farm, van.currentSegment);
        Assert.True(UIOverworld.instance.campPrompt.activeSelf);

        // Leaving the stop clears the selection: nothing is entered.
        road.gameObject.SetActive(true);
        Engine.Run(10);
        Pad.SetAxis("Horizontal", 0f);
        // Between stops no level is selected, so the map scene stays active.
        OverworldHandler.instance.EnterLevel();
        Engine.Run(2);
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ARoadLeavingTheMapOpensTheNextMapAndKeepsTheVanThere()
    {
        Map(out _, out OverworldRoadSegment road, out _);
        // Driving onto the road should now switch to the Hills map, with level3, instead of
        // reaching the Mill.
        road.changeScene = new[] { new RoadSegment { SceneToChange = "World1Hills", level = GameLevels.level3 } };
        Engine.Run(75);

        Pad.SetAxis("Horizontal", 1f);
        // Input stays held; five frames are enough to reach the road and change the map.
        Engine.Run(5);

        // The map change must show in four places: the active scene, the world database's level
        // and scene, and GeneralGameController.currentScene.
        Assert.Equal("World1Hills", SceneManager.GetActiveScene().name);
        Assert.Equal(GameLevels.level3, WorldDatabase.instance.GetOverworldLevel());
        Assert.Equal("World1Hills", GeneralGameController.instance.currentScene);
        Assert.Equal("World1Hills", WorldDatabase.instance.GetWorldScene());
    }

    [Fact]
    public void TheCampActionAtAStopEntersTheCampThroughItsLoadingSceneButNotOnTheRoad()
    {
        OverworldGridMovement van = Map(out _, out _, out OverworldRoadSegment mill);
        // The camp's loading scene holds its LoadingScreenHandler, which opens the current level.
        Action<Scene, LoadSceneMode> loadingScene = (scene, mode) =>
        {
            if (scene.name == "CampLoading")
                Scenes.Make<LoadingScreenHandler>("LoadingScreenHandler", l => l.minLoadingTime = 0.5f);
        };
        SceneManager.sceneLoaded += loadingScene;
        try
        {
            Engine.Run(75);
            Pad.SetAxis("Horizontal", 1f);
            Engine.Run(3);
            Pad.SetAxis("Horizontal", 0f);

            // On the road, between the stops, the camp action does nothing.
            Pad.Tap("UI_overworld_camp");
            Engine.Run(2);
            Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
            Assert.NotEqual(GameLevels.camp, WorldDatabase.instance.GetCurrentLevel());

            Engine.Run(70);
            Assert.Same(mill, van.currentSegment);
            Pad.Tap("UI_overworld_camp");
            // A single step is enough for the camp action to make camp the current level.
            Engine.Step();
            Assert.Equal(GameLevels.camp, WorldDatabase.instance.GetCurrentLevel());
            // The Mill's stop (the third segment of the grid) is kept for the way back.
            Assert.Equal(2, WorldDatabase.instance.roadSegmentIndex);

            // 180 frames cover the loading scene's 0.5 s minimum and the load of the camp. The
            // output log must name CampLoading among the loaded scenes.
            Engine.Run(180);
            Assert.Contains("scene loaded: CampLoading", output.ToString());
            Assert.Equal("Camp", SceneManager.GetActiveScene().name);
        }
        finally
        {
            SceneManager.sceneLoaded -= loadingScene;
        }
    }

    [Fact]
    public void TheEquipActionOpensTheEquipCanvasWhichHoldsTheVanUntilCancelClosesIt()
    {
        OverworldGridMovement van = Map(out OverworldRoadSegment farm, out _, out _);
        // The canvas reference is taken before running, while the canvas is still inactive.
        GameObject canvas = OverworldInteraction.instance.equipCanvas;
        Engine.Run(75);

        Pad.Tap("UI_overworld_equip");
        Engine.Step();
        Assert.True(canvas.activeSelf);

        // Held input for 10 frames while the canvas is open must leave the van on the Farm stop,
        // at the origin.
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(10);
        Pad.SetAxis("Horizontal", 0f);
        Assert.Same(farm, van.currentSegment);
        Assert.Equal(Vector3.zero, van.transform.position);

        // Cancel plays the screen's exit, then closes the canvas; the van takes directions again.
        Pad.Tap("UICancel");
        // 30 frames give the screen's exit time to finish before the canvas is checked as closed.
        Engine.Run(30);
        Assert.False(canvas.activeSelf);
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(3);
        // With the canvas closed, three frames of input are enough to start the van again.
        Assert.True(van.move);
    }

    [Fact]
    public void TheEquipScreenOpenedAgainAfterCancelShowsItsMessageAtFullSize()
    {
        Map(out _, out _, out _);
        GameObject canvas = OverworldInteraction.instance.equipCanvas;
        GameObject message = canvas.GetComponent<UIDogEquipOverworld>().messageContainer;
        Engine.Run(75);

        // The screen is opened, cancelled, then opened again. The second opening must show the
        // message container at scale one.
        Pad.Tap("UI_overworld_equip");
        Engine.Step();
        Pad.Tap("UICancel");
        Engine.Run(30);
        Assert.False(canvas.activeSelf);

        Pad.Tap("UI_overworld_equip");
        Engine.Step();
        Assert.True(canvas.activeSelf);
        Assert.Equal(Vector3.one, message.transform.localScale);
    }

    /// <summary>
    /// A tower id cast from an int. It is both the one entry of the tower database and the Farm's
    /// new tower, so the briefing can find its display name.
    /// </summary>
    static readonly TowerDefTowerDatabase.Towers Coil = (TowerDefTowerDatabase.Towers)10;

    // The map with the level preview and the tower and skill lists; the Farm's intro shows one new
    // tower, one new skill and a tip.
    static UI_OverworldLevelPreview BriefingMap()
    {
        Map(out _, out _, out _);
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        Scenes.Make<TowerDefTowerDatabase>("TowerDefTowerDatabase", db => db.towers = new List<TowerData>
        {
            new TowerData { towerId = Coil, displayName = "Tesla coil", towerDescription = "Zaps what comes near" },
        });
        Scenes.Make<ExtraSkillsDatabase>("ExtraSkillsDatabase", db => db.skillsList = new List<ExtraSkillInfo>
        {
            new ExtraSkillInfo { skillId = ExtraSkillId.overcharge, name = "Overcharge", description = "Towers fire faster" },
        });
        // Giving the Farm marker a new tower, a new skill and a tip is what makes Confirm at the
        // Farm show briefing cards before the preview.
        OverworldElement farm = OverworldElementHandler.instance.elements[0];
        farm.newTower = new[] { Coil };
        farm.extraSkill = new[] { ExtraSkillId.overcharge };
        farm.tips = new[] { new Tip { title = "Coils", tip = "Build coils by the road" } };
        // The preview is made last and starts with its info panel inactive.
        return Preview();
    }

    [Fact]
    public void ConfirmAtANewLevelShowsItsTowerThenItsSkillThenItsTipsThenItsPreview()
    {
        UI_OverworldLevelPreview preview = BriefingMap();
        UIOverworld ui = UIOverworld.instance;
        UIOverworldTips tipCard = UIOverworldMessagesHandler.instance.tipCard;
        Engine.Run(75);

        // On the Farm stop, Confirm shows the tower card first, with the skill card still hidden.
        Pad.Tap("Confirm");
        Engine.Step();
        Assert.True(ui.towerBrief.gameObject.activeSelf);
        Assert.Equal("Tesla coil", ui.towerBrief.txt_turretName.text);
        Assert.False(ui.skillsBrief.gameObject.activeSelf);

        // Submit sends the card away; the next one shows once it is gone.
        Pad.Tap("UISubmit");
        // 20 frames cover the card's 0.2 s slide-out before the next card is checked.
        Engine.Run(20);
        Assert.False(ui.towerBrief.gameObject.activeSelf);
        Assert.True(ui.skillsBrief.gameObject.activeSelf);
        Assert.Equal("Overcharge", ui.skillsBrief.txt_skillName.text);
        Assert.False(tipCard.gameObject.activeSelf);

        Pad.Tap("UISubmit");
        Engine.Run(20);
        Assert.False(ui.skillsBrief.gameObject.activeSelf);
        Assert.True(tipCard.gameObject.activeSelf);
        Assert.Equal("Coils", tipCard.txt_title.text);
        Assert.False(preview.infoPanel.gameObject.activeSelf);

        // The tip card closes through its OK button, whose listener calls the card's Confirm.
        // After that the preview panel opens with the Farm's name.
        EventSystem.current.PointerClick(tipCard.GetComponentInChildren<Button>().gameObject);
        Engine.Run(20);
        Assert.False(tipCard.gameObject.activeSelf);
        Assert.True(preview.infoPanel.gameObject.activeSelf);
        Assert.Equal("Farm", preview.levelInfo.txt_levelName.text);
    }

    [Fact]
    public void ConfirmAtAVisitedLevelOpensItsPreviewWithoutItsBriefing()
    {
        UI_OverworldLevelPreview preview = BriefingMap();
        // Marking the Farm as visited means Confirm skips the intro and opens the preview at once.
        WorldDatabase.instance.VisitLevel(GameWorlds.world1, GameLevels.level1);
        Engine.Run(75);

        Pad.Tap("Confirm");
        Engine.Step();
        Assert.True(preview.infoPanel.gameObject.activeSelf);
        Assert.Equal("Farm", preview.levelInfo.txt_levelName.text);
        Assert.False(UIOverworld.instance.towerBrief.gameObject.activeSelf);
        // Twenty further frames check that no briefing card appears later.
        Engine.Run(20);
        Assert.False(UIOverworld.instance.skillsBrief.gameObject.activeSelf);
        Assert.False(UIOverworldMessagesHandler.instance.tipCard.gameObject.activeSelf);
    }
}
