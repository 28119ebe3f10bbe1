using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static ModalScene;

// The quick-travel menu in camp: one button per visited destination (with the stars of its map),
// a confirm window, and the fade to the destination's map with the van on its stop.
public class QuickTravelTests : EngineTest
{
    static LevelRecord Level(GameLevels id, int stars) => new LevelRecord { levelID = id, levelScene = id.ToString(), starsDescription = new string[stars] };

    // World 1: the Farm and the Mill on one map, the Hills on another. The slot has visited the
    // Farm (2 stars) and the Hills, not the Mill.
    static void Persistent()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
        {
            new WorldRecord
            {
                worldID = GameWorlds.world1,
                worldName = "World 1",
                overworld = new List<OverworldMaps>
                {
                    new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1, GameLevels.level2 } },
                    new OverworldMaps { sceneName = "World1Hills", levelsContained = new List<GameLevels> { GameLevels.level3 } },
                },
                levels = new List<LevelRecord> { Level(GameLevels.level1, 3), Level(GameLevels.level2, 0), Level(GameLevels.level3, 3) },
                quests = new List<QuestRecord>(),
            },
        });
        WorldDatabase.instance.SetCurrentLevel(GameWorlds.world1, GameLevels.camp, false);
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        save.VisitLevel(GameWorlds.world1, GameLevels.level1);
        save.VisitLevel(GameWorlds.world1, GameLevels.level3);
        save.ObtainLevelStars(GameWorlds.world1, GameLevels.level1, 2);
    }

    static QuickTravelData Destination(string name, int map, GameLevels level) =>
        new QuickTravelData { name = name, world = GameWorlds.world1, overworldIndex = map, levelToGo = level };

    // The camp with its fader, the confirm windows and the quick-travel menu, opened, on a canvas
    // of the given scale.
    static UI_quickTravelController Camp(float canvasScale = 1f)
    {
        SceneManager.LoadScene("Camp");
        Scenes.Make<EventSystem>("EventSystem").gameObject.AddComponent<RewiredStandaloneInputModule>();
        Fader();
        MakeModalHandler();
        Scenes.Make<QuickTravelDatabase>("QuickTravelDatabase", d => d.quickTravelRecords = new List<QuickTravelData>
        {
            Destination("Farm", 0, GameLevels.level1), Destination("Mill", 0, GameLevels.level2), Destination("Hills", 1, GameLevels.level3),
        });

        // A project prefab is active; this one stands outside the menu.
        GameObject button = new GameObject("btn_quickTravel");
        UI_btn_quickTravel btn = button.AddComponent<UI_btn_quickTravel>();
        btn.me = button.AddComponent<Button>();
        btn.txt_location = Child<Text>(button, "location");
        btn.txt_starCount = Child<Text>(button, "stars");

        GameObject canvas = new GameObject("Canvas");
        GameObject menu = Inactive("QuickTravelMenu", canvas.transform);
        UI_quickTravelController controller = menu.AddComponent<UI_quickTravelController>();
        controller.btn_quickTravel = btn;
        controller.btn_quickTravel_empty = Inactive("empty");
        controller.separator = Inactive("separator");
        controller.separator_long = Inactive("separator_long");
        controller.buttonsContainer = Child<RectTransform>(menu, "buttons");
        controller.img_thumbnail = Child<Image>(menu, "thumbnail");
        controller.worldIcons = new[] { Inactive("world1 icon") };
        controller.img_bg = Child<Image>(menu, "bg");
        controller.img_character = Child<Image>(menu, "character");
        controller.container_stuff = new GameObject("stuff");
        // The canvas scaler sizes the canvas once its contents stand at scale one.
        canvas.transform.localScale = Vector3.one * canvasScale;
        menu.SetActive(true);
        Engine.Step();
        // Each button's click submits it, as the prefab's Button is wired.
        foreach (UI_btn_quickTravel b in controller.buttonsContainer.GetComponentsInChildren<UI_btn_quickTravel>())
            b.me.onClick.AddListener(b.Submit);
        Engine.Run(4);
        return controller;
    }

    [Fact]
    public void ChoosingAVisitedDestinationAndConfirmingTravelsToItsMap()
    {
        Persistent();
        UI_quickTravelController menu = Camp();

        UI_btn_quickTravel[] buttons = menu.buttonsContainer.GetComponentsInChildren<UI_btn_quickTravel>();
        Assert.Equal(new[] { "World 1 - Farm", "World 1 - Hills" }, System.Array.ConvertAll(buttons, b => b.txt_location.text));
        Assert.Equal(new[] { "2 / 3", "0 / 3" }, System.Array.ConvertAll(buttons, b => b.txt_starCount.text));
        Assert.Same(buttons[0].gameObject, EventSystem.current.currentSelectedGameObject);

        Pad.SetAxis("UIVertical", -1f);
        Engine.Step();
        Pad.SetAxis("UIVertical", 0f);
        Pad.Tap("UISubmit");
        Engine.Run(2);
        Assert.Equal("Will you travel to Hills?", OpenWindow().modalMsg.text);

        Pad.Tap("UISubmit");
        Engine.Run(3);
        Assert.Equal("World1Hills", SceneManager.GetActiveScene().name);
        Assert.Equal(GameLevels.level3, WorldDatabase.instance.GetOverworldLevel());
        Assert.Equal(-1, WorldDatabase.instance.roadSegmentIndex);
    }

    [Fact]
    public void AnsweringNoClosesTheQuestionAndGivesTheChoiceBack()
    {
        Persistent();
        UI_quickTravelController menu = Camp();
        UI_btn_quickTravel[] buttons = menu.buttonsContainer.GetComponentsInChildren<UI_btn_quickTravel>();

        EventSystem.current.PointerEnter(buttons[1].gameObject);
        EventSystem.current.PointerClick(buttons[1].gameObject);
        Engine.Step();
        EventSystem.current.PointerClick(OpenWindow().btn2.gameObject);
        Engine.Run(30);

        Assert.Null(OpenWindow());
        Assert.Equal("Camp", SceneManager.GetActiveScene().name);
        Assert.Same(buttons[1].gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.False(GeneralGameController.instance.IsPaused());
    }

    // On a canvas scaled to half, the player opens the menu: the Mill's blank slot (not visited,
    // the Hills after it are) sits at the same size as the Farm's button, not twice as big.
    [Fact]
    public void TheBlankSlotOfAnUnvisitedDestinationHasTheButtonsSizeOnAScaledCanvas()
    {
        Persistent();
        UI_quickTravelController menu = Camp(canvasScale: 0.5f);

        Transform farm = menu.buttonsContainer.GetComponentsInChildren<UI_btn_quickTravel>()[0].transform;
        Transform mill = menu.buttonsContainer.Find("empty(Clone)");
        Assert.Equal(Vector3.one, farm.localScale);
        Assert.Equal(Vector3.one, mill.localScale);
    }
}
