using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The confirm windows (ModalHandler with the game's ModalWindow), and entering a level from the
// overworld map (OverworldHandler), driven through the game files that call them.
public class ModalAndOverworldTests : EngineTest
{
    // ---- scene pieces ----

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // The modal prefab as the scene keeps it (inactive): background, message, titles, picture and
    // two buttons with their labels; it selects its first button when shown, as the prefab's
    // OnEnableSetSelected does.
    static ModalWindow ModalPrefab()
    {
        GameObject root = new GameObject("ModalWindow");
        root.SetActive(false);
        root.AddComponent<RectTransform>();
        ModalWindow window = root.AddComponent<ModalWindow>();
        window.img_bg = Child<Image>(root, "bg");
        window.container_modal = new GameObject("container");
        window.container_modal.transform.SetParent(root.transform);
        window.txt_title = Child<Text>(window.container_modal, "title");
        window.txt_secondTitle = Child<Text>(window.container_modal, "secondTitle");
        window.modalMsg = Child<Text>(window.container_modal, "message");
        window.img_modal = Child<Image>(window.container_modal, "picture");
        window.btn1 = Child<Button>(window.container_modal, "btn1");
        window.txt_btn1 = Child<Text>(window.btn1.gameObject, "label");
        window.btn2 = Child<Button>(window.container_modal, "btn2");
        window.txt_btn2 = Child<Text>(window.btn2.gameObject, "label");
        root.AddComponent<OnEnableSetSelected>().objectToSelect = window.btn1.gameObject;
        return window;
    }

    static void MakeModalHandler()
    {
        ModalWindow prefab = ModalPrefab();
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<ButtonGraphicDatabase>("ButtonGraphicDatabase");
        Scenes.Make<ModalHandler>("ModalHandler", m =>
        {
            m.modalPrefab = prefab;
            m.tutorialPrefab = prefab;
        });
    }

    // The window the handler opened (the prefab itself stays inactive).
    static ModalWindow OpenWindow()
    {
        foreach (ModalWindow w in Object.FindObjectsOfType<ModalWindow>())
            if (w.gameObject.activeInHierarchy) return w;
        return null;
    }

    static UIPauseMenu MakePauseMenu()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        GameObject canvas = new GameObject("PauseCanvas");
        Button resume = Child<Button>(canvas, "btn_resume");
        canvas.SetActive(false);
        return Scenes.Make<UIPauseMenu>("UIPauseMenu", p =>
        {
            p.PauseCanvas = canvas;
            p.img_bg = Child<Image>(canvas, "bg");
            p.container_menu = canvas;
            p.buttons = new[] { resume };
        });
    }

    // ---- a confirm window with two options ----

    [Fact]
    public void ExitToMenuConfirmedWithTheFirstOptionLoadsTheTitleScene()
    {
        MakeModalHandler();
        UIPauseMenu pause = MakePauseMenu();
        Engine.Step();

        pause.ExitMenu(0);
        Engine.Step();
        ModalWindow window = OpenWindow();
        Assert.Equal("Are you sure you want to exit to menu?", window.modalMsg.text);
        Assert.Same(window.btn1.gameObject, EventSystem.current.currentSelectedGameObject);

        EventSystem.current.Submit();
        Engine.Run(30);

        Assert.Contains("scene loaded: Start", output.ToString());
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Assert.Null(OpenWindow());
    }

    [Fact]
    public void ExitToMenuAnsweredWithTheSecondOptionReturnsToThePauseMenuAndCloses()
    {
        MakeModalHandler();
        UIPauseMenu pause = MakePauseMenu();
        Engine.Step();

        pause.ExitMenu(0);
        Engine.Step();
        ModalWindow window = OpenWindow();

        EventSystem.current.PointerClick(window.btn2.gameObject);
        Assert.True(pause.PauseCanvas.activeSelf);

        Engine.Run(30);
        Assert.True(window == null);
        Assert.Null(OpenWindow());
        Assert.False(pause.inModal);
        Assert.DoesNotContain("scene loaded", output.ToString());
    }

    [Fact]
    public void ATutorialPausesUntilItsOnlyButtonClosesIt()
    {
        MakeModalHandler();
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Engine.Step();

        Scenes.Make<ModalTutorial>("Tutorial", t => t.confirmButtonText = "Got it");
        Engine.Step();
        ModalWindow window = OpenWindow();
        Assert.True(GeneralGameController.instance.IsRealTimePause());
        Assert.Equal("Got it", window.txt_btn1.text);
        Assert.False(window.btn2.gameObject.activeSelf);

        EventSystem.current.Submit();
        Engine.Run(30);

        Assert.False(GeneralGameController.instance.IsRealTimePause());
        Assert.Null(OpenWindow());
    }

    // ---- entering a level from the overworld ----

    static WorldRecord World1()
    {
        LevelRecord farm = new LevelRecord
        {
            levelID = GameLevels.level1,
            levelName = "Farm",
            loadingScene = "FarmLoading",
            levelScene = "Farm",
            enemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
            newEnemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
            starsDescription = new string[0],
        };
        return new WorldRecord
        {
            worldID = GameWorlds.world1,
            worldName = "World 1",
            overworld = new List<OverworldMaps>
            {
                new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1 } },
            },
            levels = new List<LevelRecord> { farm },
            quests = new List<QuestRecord>(),
        };
    }

    static GameObject Prompt(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Obj(GameObject parent, string name) => Child<RectTransform>(parent, name).gameObject;

    // The level info in the preview's panel, as LevelPreviewTests builds it.
    static UI_OverworldLevelPreview_levelInfo LevelInfo(GameObject panel)
    {
        UI_OverworldLevelPreview_levelInfo info = Child<UI_OverworldLevelPreview_levelInfo>(panel, "LevelInfo");
        foreach (string f in new[] { "loading_preview", "loading_fade", "defenseMissionPreview", "attackMissionPreview", "firewall_vital",
                     "objectives_container", "stars_container", "levelUp_container", "dogTrapped_container", "dogRescued_container", "questContainer" })
            typeof(UI_OverworldLevelPreview_levelInfo).GetField(f).SetValue(info, Obj(panel, f));
        info.txt_levelName = Child<Text>(panel, "levelName");
        info.txt_levelDescription = Child<Text>(panel, "levelDescription");
        info.txt_extraDescription = Child<Text>(panel, "extraDescription");
        return info;
    }

    [Fact]
    public void TheVanStoppingAtALevelAndConfirmingItEntersThatLevelThroughItsLoadingScene()
    {
        // Kept across scenes, as the title and the save load leave them.
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<DogEquipHandler>("DogEquipHandler");
        WorldDatabase worlds = Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord> { World1() });
        worlds.SetCurrentWorld(GameWorlds.world1);
        worlds.SetOverworldPosition(GameLevels.level1);

        // The loading scene holds its LoadingScreenHandler, which opens the current level.
        System.Action<Scene, LoadSceneMode> loadingScene = (scene, mode) =>
        {
            if (scene.name == "FarmLoading")
                Scenes.Make<LoadingScreenHandler>("LoadingScreenHandler", l => l.minLoadingTime = 0.5f);
        };
        SceneManager.sceneLoaded += loadingScene;
        try
        {
            SceneManager.LoadScene("World1Map");
            Scenes.Make<EventSystem>("EventSystem");
            Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");

            // The overworld map: the van on the stop of level 1, where the level's marker stands.
            Scenes.Make<OverworldHandler>("OverworldHandler", h =>
            {
                h.currentWorld = GameWorlds.world1;
                h.overworldIndex = 0;
            });
            Scenes.Make<OverworldInteraction>("OverworldInteraction", i =>
            {
                i.equipCanvas = Prompt("EquipCanvas");
                i.upgradeCanvas = Prompt("UpgradeCanvas");
            });
            UIOverworld ui = Scenes.Make<UIOverworld>("UIOverworld", u =>
            {
                u.campPrompt = Prompt("camp");
                u.enterPrompt = Prompt("enter");
                u.legend = Prompt("legend");
                u.dogsEquip = Prompt("dogsEquip");
                u.txt_stars = Child<Text>(u.gameObject, "stars");
                u.txt_treats = Child<Text>(u.gameObject, "treats");
            });
            Scenes.Make<UIOverworldMessagesHandler>("UIOverworldMessagesHandler");
            Scenes.Make<OverworldElementHandler>("OverworldElementHandler");

            Vector3 stop = new Vector3(5, 0, 0);
            OverworldRoadSegment segment = Scenes.Make<OverworldRoadSegment>("Segment", s => s.stopPoint = true);
            segment.transform.position = stop;
            Scenes.Make<OverworldRoadGrid>("OverworldRoadGrid", g =>
            {
                g.keySegments = new List<RoadSegment> { new RoadSegment { segment = segment, level = GameLevels.level1 } };
                g.allSegments = new List<OverworldRoadSegment> { segment };
            });
            Scenes.Make<OverworldElement>("Farm", e =>
            {
                e.world = GameWorlds.world1;
                e.level = GameLevels.level1;
                e.transform.position = stop;
                e.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            });
            Scenes.Make<OverworldGridMovement>("Van", v =>
            {
                v.graphic_up = Prompt("up");
                v.graphic_down = Prompt("down");
                v.graphic_left = Prompt("left");
                v.graphic_right = Prompt("right");
                BoxCollider trigger = v.gameObject.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.enabled = false;
                Rigidbody body = v.gameObject.AddComponent<Rigidbody>();
                body.isKinematic = true;
                body.useGravity = false;
            });

            GameObject panel = new GameObject("InfoPanel");
            panel.SetActive(false);
            // The equip lists (LevelPreviewTests) stay closed here.
            UI_OverworldLevelPreview_equipHandler equip = Prompt("EquipLists").AddComponent<UI_OverworldLevelPreview_equipHandler>();
            UI_OverworldLevelPreview preview = Scenes.Make<UI_OverworldLevelPreview>("LevelPreview", p =>
            {
                p.infoPanel = panel.transform;
                p.levelInfo = LevelInfo(panel);
                p.equipHandler = equip;
            });
            Button start = Child<Button>(panel, "btn_start");
            start.onClick.AddListener(preview.ConfirmEntry);

            // The van's trigger wakes after a second and selects the stop it stands on.
            Engine.Run(75);
            Assert.True(ui.campPrompt.activeSelf);
            Assert.True(ui.enterPrompt.activeSelf);

            // Confirm at the stop opens the level's preview.
            Rewired.ReInput.players.GetPlayer(0).Tap("Confirm");
            Engine.Step();
            Assert.True(panel.activeSelf);
            Assert.Equal("Farm", preview.levelInfo.txt_levelName.text);
            Assert.False(ui.enterPrompt.activeSelf);
            Assert.True(OverworldInteraction.instance.interacting);
            EventSystem.current.PointerClick(start.gameObject);

            Assert.Equal(GameWorlds.world1, GeneralGameController.instance.currentWorld);
            Assert.Equal(GameLevels.level1, GeneralGameController.instance.currentLevel);
            Assert.Equal(GameLevels.level1, WorldDatabase.instance.GetCurrentLevel());
            Assert.Equal("FarmLoading", SceneManager.GetActiveScene().name);

            // The loading scene opens the level after its wait, then unloads itself.
            Engine.Run(180);
            Assert.Contains("scene loaded: FarmLoading", output.ToString());
            Assert.Contains("scene loaded: Farm\n", output.ToString().Replace("\r", ""));
            Assert.Equal("Farm", SceneManager.GetActiveScene().name);
        }
        finally
        {
            SceneManager.sceneLoaded -= loadingScene;
        }
    }
}
