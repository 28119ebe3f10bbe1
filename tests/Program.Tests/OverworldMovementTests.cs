using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;
using static OverworldScene;

// The van on the overworld road grid: the player's direction (Rewired "Horizontal") starts it at a
// stop, it follows the road to the next stop, and its trigger selects the level standing there.
public class OverworldMovementTests : EngineTest
{
    static LevelRecord Level(GameLevels id, string scene)
    {
        return new LevelRecord { levelID = id, levelName = scene, levelScene = scene };
    }

    // World 1 with one map holding level 1 (Farm) and level 2 (Mill), and a second map.
    static WorldRecord World1()
    {
        return new WorldRecord
        {
            worldID = GameWorlds.world1,
            worldName = "World 1",
            overworld = new List<OverworldMaps>
            {
                new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1, GameLevels.level2 } },
                new OverworldMaps { sceneName = "World1Hills", levelsContained = new List<GameLevels> { GameLevels.level3 } },
            },
            levels = new List<LevelRecord> { Level(GameLevels.level1, "Farm"), Level(GameLevels.level2, "Mill"), Level(GameLevels.level3, "Hills") },
            quests = new List<QuestRecord>(),
        };
    }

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

    static void Element(GameLevels level, float x)
    {
        Scenes.Make<OverworldElement>("Stage " + level, e =>
        {
            e.world = GameWorlds.world1;
            e.level = level;
            e.transform.position = new Vector3(x, 0, 0);
            e.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        });
    }

    // The map: stop Farm (x 0) - road (x 5) - stop Mill (x 10), the van on the Farm stop.
    static OverworldGridMovement Map(out OverworldRoadSegment farm, out OverworldRoadSegment road, out OverworldRoadSegment mill)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        WorldDatabase worlds = Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord> { World1() });
        worlds.SetCurrentWorld(GameWorlds.world1);
        worlds.SetOverworldPosition(GameLevels.level1);

        SceneManager.LoadScene("World1Map");
        Scenes.Make<EventSystem>("EventSystem");
        Fader();
        Scenes.Make<OverworldHandler>("OverworldHandler", h => h.currentWorld = GameWorlds.world1);
        Scenes.Make<OverworldInteraction>("OverworldInteraction");
        OverworldUI();
        Scenes.Make<UIOverworldMessagesHandler>("UIOverworldMessagesHandler");
        Scenes.Make<OverworldElementHandler>("OverworldElementHandler");

        farm = Segment("Farm stop", 0, true);
        road = Segment("Road", 5, false);
        mill = Segment("Mill stop", 10, true);
        farm.east = road;
        road.west = farm;
        road.east = mill;
        mill.west = road;
        OverworldRoadSegment f = farm, r = road, m = mill;
        Scenes.Make<OverworldRoadGrid>("OverworldRoadGrid", g =>
        {
            g.keySegments = new List<RoadSegment>
            {
                new RoadSegment { segment = f, level = GameLevels.level1 },
                new RoadSegment { segment = m, level = GameLevels.level2 },
            };
            g.allSegments = new List<OverworldRoadSegment> { f, r, m };
        });
        Element(GameLevels.level1, 0);
        Element(GameLevels.level2, 10);

        return Van();
    }

    [Fact]
    public void PushingRightDrivesTheVanAlongTheRoadToTheNextStopAndSelectsItsLevel()
    {
        OverworldGridMovement van = Map(out _, out _, out OverworldRoadSegment mill);
        Engine.Run(75);
        Assert.True(UIOverworld.instance.campPrompt.activeSelf);
        Assert.Equal(Vector3.zero, van.transform.position);

        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(3);
        Pad.SetAxis("Horizontal", 0f);
        Assert.False(UIOverworld.instance.campPrompt.activeSelf);
        Assert.True(van.graphic_right.activeSelf);

        Engine.Run(70);
        Assert.Equal(mill.transform.position, van.transform.position);
        Assert.Same(mill, van.currentSegment);
        Assert.True(UIOverworld.instance.campPrompt.activeSelf);

        // The stop's trigger selected level 2: entering now opens the Mill.
        OverworldHandler.instance.EnterLevel();
        Engine.Run(2);
        Assert.Equal("Mill", SceneManager.GetActiveScene().name);
        Assert.Equal(GameLevels.level2, WorldDatabase.instance.GetOverworldLevel());
    }

    [Fact]
    public void TheVanStaysWhileAScreenIsOpenOrTheRoadIsClosed()
    {
        OverworldGridMovement van = Map(out OverworldRoadSegment farm, out OverworldRoadSegment road, out _);
        Engine.Run(75);

        OverworldInteraction.instance.interacting = true;
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(40);
        Assert.Same(farm, van.currentSegment);
        Assert.False(van.move);

        // A road whose object is switched off (a path not opened yet) counts as missing.
        OverworldInteraction.instance.interacting = false;
        road.gameObject.SetActive(false);
        Engine.Run(40);
        Assert.Same(farm, van.currentSegment);
        Assert.True(UIOverworld.instance.campPrompt.activeSelf);

        // Leaving the stop clears the selection: nothing is entered.
        road.gameObject.SetActive(true);
        Engine.Run(10);
        Pad.SetAxis("Horizontal", 0f);
        OverworldHandler.instance.EnterLevel();
        Engine.Run(2);
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ARoadLeavingTheMapOpensTheNextMapAndKeepsTheVanThere()
    {
        OverworldGridMovement van = Map(out _, out OverworldRoadSegment road, out _);
        road.changeScene = new[] { new RoadSegment { SceneToChange = "World1Hills", level = GameLevels.level3 } };
        Engine.Run(75);

        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(5);

        Assert.Equal("World1Hills", SceneManager.GetActiveScene().name);
        Assert.Equal(GameLevels.level3, WorldDatabase.instance.GetOverworldLevel());
        Assert.Equal("World1Hills", GeneralGameController.instance.currentScene);
        Assert.Equal("World1Hills", WorldDatabase.instance.GetWorldScene());
    }
}
