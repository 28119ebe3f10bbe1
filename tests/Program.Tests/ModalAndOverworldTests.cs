/*
 * Drives the confirm windows and entering a level from the overworld map through the game's own
 * components. Each test builds its scene with the Scenes, ModalScene and OverworldScene helpers,
 * steps the engine, acts through the EventSystem or Rewired input, and then checks the opened
 * ModalWindow, the active scene and the log in output. The overworld test hooks the static
 * SceneManager.sceneLoaded event to put a LoadingScreenHandler into the loading scene, and unhooks
 * it in a finally block. The overlay test calls SetLevel twice on one overlay to check that a
 * quest slot is cleared between levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static ModalScene;
using static OverworldScene;

// The confirm windows (ModalHandler with the game's ModalWindow), and entering a level from the
// overworld map (OverworldHandler), driven through the game files that call them.
public class ModalAndOverworldTests : EngineTest
{
    // ---- scene pieces ----

    // The confirm windows, and the pause menu with its controller.
    static UIPauseMenu PauseWithModal()
    {
        // The EventSystem is needed first because the tests read EventSystem.current for the
        // selected button and send Submit and clicks through it.
        Scenes.Make<EventSystem>("EventSystem");
        // The handler gets the inactive prefab for both its plain and its tutorial window, so
        // OpenWindow finds whichever copy is active.
        MakeModalHandler();
        Scenes.Make<GeneralGameController>("GeneralGameController");
        return MakePauseMenu();
    }

    // ---- a confirm window with two options ----

    [Fact]
    public void ExitToMenuConfirmedWithTheFirstOptionLoadsTheTitleScene()
    {
        UIPauseMenu pause = PauseWithModal();
        // One frame lets the new components wake before the pause menu is used.
        Engine.Step();

        pause.ExitMenu(0);
        // The window only shows after a further frame, so the test steps before it looks for the
        // window.
        Engine.Step();
        ModalWindow window = OpenWindow();
        Assert.Equal("Are you sure you want to exit to menu?", window.modalMsg.text);
        // The first button is selected on show, so the Submit below presses it.
        Assert.Same(window.btn1.gameObject, EventSystem.current.currentSelectedGameObject);

        EventSystem.current.Submit();
        // Thirty frames leave room for the scene change, and both the log line and the active
        // scene name confirm it.
        Engine.Run(30);

        Assert.Contains("scene loaded: Start", output.ToString());
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Assert.Null(OpenWindow());
    }

    [Fact]
    public void ExitToMenuAnsweredWithTheSecondOptionReturnsToThePauseMenuAndCloses()
    {
        UIPauseMenu pause = PauseWithModal();
        Engine.Step();

        pause.ExitMenu(0);
        Engine.Step();
        ModalWindow window = OpenWindow();

        // The click is checked right away, without a step: the pause canvas is still up when the
        // second option is taken.
        EventSystem.current.PointerClick(window.btn2.gameObject);
        Assert.True(pause.PauseCanvas.activeSelf);

        Engine.Run(30);
        // Unity's overloaded == reports a destroyed object as null, so this confirms the window's
        // copy was destroyed, which Assert.Null on the C# reference would not see.
        Assert.True(window == null);
        Assert.Null(OpenWindow());
        Assert.False(pause.inModal);
        // Any scene load would leave a "scene loaded" line in output, so its absence shows the
        // second option did not leave the level.
        Assert.DoesNotContain("scene loaded", output.ToString());
    }

    [Fact]
    public void ATutorialPausesUntilItsOnlyButtonClosesIt()
    {
        // These are the same pieces as PauseWithModal, but without the pause menu, so only the
        // tutorial opens a window.
        Scenes.Make<EventSystem>("EventSystem");
        MakeModalHandler();
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Engine.Step();

        // The tutorial opens its window on its own one frame after it is made. Its button text
        // becomes the first button's label, and the second button stays hidden.
        Scenes.Make<ModalTutorial>("Tutorial", t => t.confirmButtonText = "Got it");
        Engine.Step();
        ModalWindow window = OpenWindow();
        // The game is paused in real time while the tutorial is open, and the Submit below clears
        // that pause.
        Assert.True(GeneralGameController.instance.IsRealTimePause());
        Assert.Equal("Got it", window.txt_btn1.text);
        Assert.False(window.btn2.gameObject.activeSelf);

        EventSystem.current.Submit();
        Engine.Run(30);

        Assert.False(GeneralGameController.instance.IsRealTimePause());
        Assert.Null(OpenWindow());
    }

    // ---- entering a level from the overworld ----

    static LevelRecord Farm() => new LevelRecord
    {
        levelID = GameLevels.level1,
        levelName = "Farm",
        loadingScene = "FarmLoading",
        levelScene = "Farm",
        loadingSplashAddress = new UnityEngine.AddressableAssets.AssetReference(),
        enemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
        newEnemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
        starsDescription = new string[0],
    };

    [Fact]
    public void TheVanStoppingAtALevelAndConfirmingItEntersThatLevelThroughItsLoadingScene()
    {
        // Kept across scenes, as the title and the save load leave them.
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<DogEquipHandler>("DogEquipHandler");
        // The Farm record is the only level in the database. The current world and map position
        // are set before the map loads, and the closing asserts read level1 back from the
        // database.
        WorldDatabase worlds = Worlds(Farm());
        worlds.SetCurrentWorld(GameWorlds.world1);
        worlds.SetOverworldPosition(GameLevels.level1);

        // The loading scene holds its LoadingScreenHandler, which opens the current level.
        System.Action<Scene, LoadSceneMode> loadingScene = (scene, mode) =>
        {
            // Only FarmLoading gets a handler, so the Farm scene loads with nothing added. Its 0.5
            // wait is short enough to finish within the 180 frames run below.
            if (scene.name == "FarmLoading")
                Scenes.Make<LoadingScreenHandler>("LoadingScreenHandler", l => l.minLoadingTime = 0.5f);
        };
        // Because sceneLoaded is static, a subscription left behind would add a handler to any
        // later test's FarmLoading load, hence the removal in finally.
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
                // The camp's equip and upgrade canvases exist only so the interaction has them,
                // and they stay closed.
                i.equipCanvas = Inactive("EquipCanvas");
                i.upgradeCanvas = Inactive("UpgradeCanvas");
            });
            UIOverworld ui = OverworldUI();
            Scenes.Make<UIOverworldMessagesHandler>("UIOverworldMessagesHandler");
            Scenes.Make<OverworldElementHandler>("OverworldElementHandler");

            // The segment, its key segment entry and the Farm element share one position.
            // keySegments ties this stop to level1, which is the level whose preview is expected
            // to open.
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
            Van();

            UI_OverworldLevelPreview preview = Preview();
            GameObject panel = preview.infoPanel.gameObject;
            Button start = Child<Button>(panel, "btn_start");
            // The start button is wired to ConfirmEntry by hand, as the scene wires it.
            start.onClick.AddListener(preview.ConfirmEntry);

            // The van's trigger wakes after a second and selects the stop it stands on.
            Engine.Run(75);
            // Both prompts show only once the van has selected the stop, so they confirm that it
            // did.
            Assert.True(ui.campPrompt.activeSelf);
            Assert.True(ui.enterPrompt.activeSelf);

            // Confirm at the stop opens the level's preview.
            Rewired.ReInput.players.GetPlayer(0).Tap("Confirm");
            Engine.Step();
            Assert.True(panel.activeSelf);
            Assert.Equal("Farm", preview.levelInfo.txt_levelName.text);
            Assert.False(ui.enterPrompt.activeSelf);
            Assert.True(OverworldInteraction.instance.interacting);
            // The click calls ConfirmEntry at once, and the asserts below run with no frame step
            // in between.
            EventSystem.current.PointerClick(start.gameObject);

            Assert.Equal(GameWorlds.world1, GeneralGameController.instance.currentWorld);
            Assert.Equal(GameLevels.level1, GeneralGameController.instance.currentLevel);
            Assert.Equal(GameLevels.level1, WorldDatabase.instance.GetCurrentLevel());
            Assert.Equal("FarmLoading", SceneManager.GetActiveScene().name);

            // The loading scene opens the level after its wait, then unloads itself.
            Engine.Run(180);
            Assert.Contains("scene loaded: FarmLoading", output.ToString());
            // Removing "\r" lets the check work with either line ending, and the trailing "\n"
            // keeps "scene loaded: FarmLoading" from matching "Farm".
            Assert.Contains("scene loaded: Farm\n", output.ToString().Replace("\r", ""));
            Assert.Equal("Farm", SceneManager.GetActiveScene().name);
        }
        finally
        {
            SceneManager.sceneLoaded -= loadingScene;
        }
    }

    // ---- the level overlay of the map, with its side quest ----

    // The map's level overlay, closed, with its multiplayer join display, its two quest dog slots
    // and the map pieces it tells when it opens.
    static UIOverworldOverlay LevelOverlay()
    {
        Scenes.Make<MultiplayerHandler>("MultiplayerHandler");
        Interaction();
        OverworldUI();
        GameObject root = Inactive("LevelOverlay");
        UIOverworldOverlay overlay = root.AddComponent<UIOverworldOverlay>();
        overlay.multiplayerJoinHandler = Child<MultiplayerJoin>(root, "MultiplayerJoin");
        // Every public field of MultiplayerJoin gets a child object named after it, so none is
        // left unset when the overlay opens.
        foreach (System.Reflection.FieldInfo f in typeof(MultiplayerJoin).GetFields())
            f.SetValue(overlay.multiplayerJoinHandler, Obj(root, f.Name));
        overlay.overlayContainer = Obj(root, "container");
        // The fields are found by name through reflection. A name with no matching public field
        // makes GetField return null, and SetValue then throws.
        foreach (string f in new[] { "img_levelEnemies", "img_blackLoading", "img_fade", "img_npc", "completedQuest", "imt_questItem", "img_bg" })
            typeof(UIOverworldOverlay).GetField(f).SetValue(overlay, Child<Image>(root, f));
        overlay.txt_levelName = Child<Text>(root, "levelName");
        overlay.txt_levelDetails = Child<Text>(root, "levelDetails");
        overlay.txt_questGiver = Child<Text>(root, "questGiver");
        overlay.questArea = Obj(root, "questArea");
        // There are two dog slots, one for each entry of a quest's conditions array.
        overlay.img_dogs = Many<Image>(overlay.questArea, "dog", 2);
        overlay.btn_quest = Obj(root, "btn_quest");
        overlay.button_legend = Obj(root, "legend");
        return overlay;
    }

    // The Farm's quest asks for a Corgi and a Collie; the Mill's asks for a Husky only. The player
    // looks at the Farm (the Collie shows in the second slot), backs out and looks at the Mill:
    // its empty second slot shows no dog, not the Collie left from the Farm.
    [Fact]
    public void ASideQuestSlotWithNoDogShowsNoIconAfterAQuestThatNeededOne()
    {
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        Sprite collie = new Sprite();
        Scenes.Make<DogListPassive>("DogListPassive", d => d.passiveDogs = new List<DogRecord>
        {
            new DogRecord { dogRace = DogRace.Corgi, img_dogIcon = new Sprite() },
            new DogRecord { dogRace = DogRace.Collie, img_dogIcon = collie },
            new DogRecord { dogRace = DogRace.Husky, img_dogIcon = new Sprite() },
        });
        Scenes.Make<ItemDatabase>("ItemDatabase", i => i.items = new List<ItemRecord>());
        // Mill starts as a copy of the Farm record and is then renamed and renumbered. Only the
        // Farm is marked visited.
        LevelRecord farm = Farm(), mill = Farm();
        farm.visited = true;
        mill.levelID = GameLevels.level2;
        mill.levelName = "Mill";
        Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
        {
            new WorldRecord
            {
                worldID = GameWorlds.world1,
                overworld = new List<OverworldMaps> { new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1, GameLevels.level2 } } },
                levels = new List<LevelRecord> { farm, mill },
                quests = new List<QuestRecord>
                {
                    new QuestRecord { questGiver = GameLevels.level1, questItemLocation = GameLevels.level1, conditions = new[] { DogRace.Corgi, DogRace.Collie } },
                    new QuestRecord { questGiver = GameLevels.level1, questItemLocation = GameLevels.level2, conditions = new[] { DogRace.Husky, DogRace.none } },
                },
            },
        });
        SceneManager.LoadScene("World1Map");
        UIOverworldOverlay overlay = LevelOverlay();
        Engine.Step();

        // The level is set while the overlay is still closed, then the overlay is shown and given
        // a frame to fill its slots.
        overlay.SetLevel(GameWorlds.world1, GameLevels.level1);
        overlay.gameObject.SetActive(true);
        Engine.Step();
        Assert.True(overlay.img_dogs[1].gameObject.activeSelf);
        Assert.Same(collie, overlay.img_dogs[1].sprite);

        // Cancel plus 20 frames closes the overlay before it is reused for the Mill.
        overlay.Cancel();
        Engine.Run(20);
        overlay.SetLevel(GameWorlds.world1, GameLevels.level2);
        overlay.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal("Mill", overlay.txt_levelName.text);
        Assert.True(overlay.img_dogs[0].gameObject.activeSelf);
        // The Mill quest's second condition is none, so this slot must be hidden rather than keep
        // the Collie sprite from the Farm.
        Assert.False(overlay.img_dogs[1].gameObject.activeSelf);
    }
}
