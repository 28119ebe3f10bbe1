/*
 * Checks pausing inside a level scene. Persistent builds the controllers and a world database
 * whose current level is world1's level1 (Farm). LevelScene then fills the loaded scene with the
 * modal handler, an EventSystem using Rewired's input module, the GameController, a pause canvas
 * with a single Resume button, and GlobalEvents whose Start event calls
 * GeneralGameController.TryPause. Input comes from Rewired player 0 or Pad, frames advance with
 * Engine.Run, and the pause state is read from the canvas, Time.timeScale and IsPaused. Restart
 * and exit-to-map open a confirm modal, which the tests accept with an EventSystem submit.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static ModalScene;

// The pause menu in a level: the Start button (GlobalEvents, as the scene wires it) pauses through
// GeneralGameController, the menu's buttons resume, restart or leave for the map.
public class PauseMenuTests : EngineTest
{
    // The persistent objects, and a level scene "Farm" (the current level of world 1) holding its
    // GameController, the pause menu with a Resume button, and GlobalEvents whose Start event
    // calls TryPause.
    static UIPauseMenu Level(out Button resume)
    {
        // The persistent objects are made before the level loads.
        Persistent();
        SceneManager.LoadScene("Farm");
        return LevelScene(out resume);
    }

    static void Persistent()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        // Level1 of world1 becomes the current level; Restart reloads it and ExitMap leaves it for
        // its world's map.
        WorldDatabase worlds = Worlds(new LevelRecord { levelID = GameLevels.level1, levelName = "Farm", levelScene = "Farm" });
        worlds.SetCurrentLevel(GameWorlds.world1, GameLevels.level1, false);
    }

    static UIPauseMenu LevelScene(out Button resume)
    {
        MakeModalHandler();
        // Rewired's input module is what lets a UISubmit tap press the selected button.
        Scenes.Make<EventSystem>("EventSystem").gameObject.AddComponent<RewiredStandaloneInputModule>();
        // An empty rescued-dogs array is set instead of leaving the field unset.
        Scenes.Make<GameController>("GameController", g => g.rescuedDogsInLevel = new DogData[0]);

        GameObject canvas = new GameObject("PauseCanvas");
        Button btn = Child<Button>(canvas, "btn_resume");
        btn.targetGraphic = Child<Image>(btn.gameObject, "graphic");
        // The canvas starts inactive, so pausing shows as the canvas becoming active.
        canvas.SetActive(false);
        UIPauseMenu pause = Scenes.Make<UIPauseMenu>("UIPauseMenu", p =>
        {
            p.PauseCanvas = canvas;
            p.img_bg = Child<Image>(canvas, "bg");
            p.container_menu = canvas;
            // Resume is the only button, and the test expects it to be selected three frames after
            // pausing.
            p.buttons = new[] { btn };
        });
        btn.onClick.AddListener(pause.Resume);
        GlobalEvents events = Scenes.Make<GlobalEvents>("GlobalEvents");
        // The Start event is created here before TryPause is added as its listener.
        events.StartButtonEvent = new UnityEngine.Events.UnityEvent();
        events.StartButtonEvent.AddListener(GeneralGameController.instance.TryPause);
        resume = btn;
        return pause;
    }

    [Fact]
    public void StartPausesTheLevelAndResumeReturnsToPlay()
    {
        UIPauseMenu pause = Level(out Button resume);
        Rewired.Player player = ReInput.players.GetPlayer(0);
        // 70 frames take the level past the start of play, so gameStarted is true.
        Engine.Run(70);
        Assert.True(GameController.instance.gameStarted);

        player.Tap("Start");
        Engine.Step();
        Assert.True(pause.PauseCanvas.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Engine.Run(3);
        Assert.Same(resume.gameObject, EventSystem.current.currentSelectedGameObject);
        player.Tap("UISubmit");
        // 30 frames after Resume, the level is running again and its timer has advanced.
        Engine.Run(30);

        Assert.False(pause.PauseCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GeneralGameController.instance.IsPaused());
        Assert.True(GameController.instance.gameTimer > 0f);
    }

    // The loading scene's LoadingScreenHandler loads the level (with its own fader) in the
    // background, fades the loading scene out, and only then lets the level wake.
    [Fact]
    public void ALevelEnteredThroughItsLoadingSceneWakesAfterTheLoadingFadeAndStartPausesIt()
    {
        Persistent();
        UIPauseMenu pause = null;
        // The Farm scene's contents, including its own fader, are made only when the loading
        // handler's load of Farm completes, so pause stays null until then.
        System.Action<Scene, LoadSceneMode> farm = (scene, mode) =>
        {
            if (scene.name != "Farm") return;
            Fader();
            pause = LevelScene(out _);
        };
        SceneManager.sceneLoaded += farm;
        try
        {
            SceneManager.LoadScene("FarmLoading");
            SceneFadeInOut loadingFade = Fader();
            // A one-second fade-out keeps the loading scene fading at frame 100.
            loadingFade.fadeOutTime = 1;
            Scenes.Make<LoadingScreenHandler>("LoadingScreenHandler", l => l.minLoadingTime = 0.5f);
            Engine.Run(100);
            Assert.True(loadingFade.fading);
            Assert.Null(pause);

            Engine.Run(100);
            Assert.Equal("Farm", SceneManager.GetActiveScene().name);
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not. The fader counts as gone once the loading scene has unloaded.
            Assert.True(loadingFade == null);
            ReInput.players.GetPlayer(0).Tap("Start");
            Engine.Step();
            Assert.True(pause.PauseCanvas.activeSelf);
            Assert.Equal(0f, Time.timeScale);
        }
        finally
        {
            SceneManager.sceneLoaded -= farm;
        }
    }

    [Fact]
    public void StartDoesNotPauseBeforeTheLevelBeginsNorOnceItIsLost()
    {
        UIPauseMenu pause = Level(out _);
        Rewired.Player player = ReInput.players.GetPlayer(0);

        // The level starts play after one second.
        player.Tap("Start");
        Engine.Step();
        Assert.False(pause.PauseCanvas.activeSelf);

        Engine.Run(70);
        // Once gameOver is set, Start must leave the canvas closed and time running.
        GeneralGameController.instance.gameOver = true;
        player.Tap("Start");
        Engine.Step();
        Assert.False(pause.PauseCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RestartConfirmedReloadsTheCurrentLevelUnpaused()
    {
        UIPauseMenu pause = Level(out _);
        Engine.Run(70);
        ReInput.players.GetPlayer(0).Tap("Start");
        Engine.Run(4);

        // The log is cleared so that "scene loaded: Farm" can only come from the restart.
        output.GetStringBuilder().Clear();
        pause.Restart(0);
        Engine.Step();
        Assert.Equal("Are you sure you want to restart?", OpenWindow().modalMsg.text);
        EventSystem.current.Submit();
        Engine.Run(5);

        Assert.Contains("scene loaded: Farm", output.ToString());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GeneralGameController.instance.IsPaused());
        // After the reload the restarting flag must be cleared, with time running and the game
        // unpaused.
        Assert.False(GeneralGameController.instance.restarting);
    }

    [Fact]
    public void ExitToMapConfirmedOpensTheWorldMapOfTheLevel()
    {
        UIPauseMenu pause = Level(out _);
        Engine.Run(70);
        ReInput.players.GetPlayer(0).Tap("Start");
        Engine.Run(4);

        // Four frames after pausing, ExitMap opens its confirm modal. Accepting it must open
        // World1Map with time running.
        pause.ExitMap(0);
        Engine.Step();
        Assert.Equal("Are you sure you want to exit to map?", OpenWindow().modalMsg.text);
        EventSystem.current.Submit();
        Engine.Run(5);

        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    // The options opened from the pause menu, where time stands still: a remap row set to listen
    // takes the next button pressed on the pad and shows it.
    [Fact]
    public void ARemapRowOpenedFromThePauseMenuListensAndBindsThePressedButton()
    {
        UIPauseMenu pause = Level(out _);
        // The options menu gets a remap row named Jump and a remapping panel listing only that
        // row.
        GameObject menu = MakeOptions().container_menu;
        ui_controlButtonRemapping row = Child<ui_controlButtonRemapping>(menu, "Jump");
        row.img_bg = row.gameObject.AddComponent<Image>();
        row.buttonName = Child<Text>(row.gameObject, "button");
        ui_controlRemapping remapping = Child<ui_controlRemapping>(menu, "Controls");
        remapping.whileListening = Inactive("Listening", menu.transform);
        remapping.mapping = new List<ui_controlButtonRemapping> { row };
        Engine.Run(70);
        Pad.Tap("Start");
        Engine.Run(3);
        Assert.Equal(0f, Time.timeScale);

        pause.Options(0);
        // Selecting the row and tapping UISubmit puts the panel into listening while time is
        // stopped.
        row.OnSelect();
        Pad.Tap("UISubmit");
        Engine.Run(10);
        Assert.True(remapping.listening);
        Assert.True(remapping.whileListening.activeSelf);

        // The pressed element is taken because the panel is listening. Within ten frames the row
        // shows it and listening ends.
        Assert.True(InputMapper.PressElementWhileListening("Button 3"));
        Engine.Run(10);
        Assert.Equal("Button 3", row.buttonName.text);
        Assert.False(remapping.listening);
        Assert.False(remapping.whileListening.activeSelf);
    }
}
