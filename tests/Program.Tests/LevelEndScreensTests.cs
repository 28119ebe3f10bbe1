/*
 * Builds one level scene with its kept-across-scenes objects and a victory or defeat screen
 * assembled from bare UI parts, then drives the win and lose paths frame by frame. MakeLevel must
 * run before a screen is made. The screens' timing is checked at frame counts (60 frames to the
 * second). Scene changes are checked by the active scene name and by counting the "scene loaded:"
 * lines in the captured console output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The end of a level as the player sees it: a win trigger leads to the victory screen (stars with
// their objective rows, treats, play time, then Continue or Restart), a lose trigger to the defeat
// screen (a tip, Retry, Exit). The saving done by Victory is tested in SaveDataTests.
public class LevelEndScreensTests : EngineTest
{
    /// <summary>
    /// The two star descriptions become the victory screen's objective rows, in this order.
    /// </summary>
    static LevelRecord Farm() => new LevelRecord
    {
        levelID = GameLevels.level1,
        levelName = "Farm",
        levelScene = "Farm",
        starsDescription = new[] { "Finish in a minute", "Burn the nest" },
        unlocks = new List<GameLevels>(),
    };

    // The objects kept across scenes, then the level "Farm" of world 1 with its two stars: one for
    // finishing within a minute, one for a nest that still stands.
    static GameController MakeLevel(int treats)
    {
        // The current world and level are the ones whose record the first test finds completed
        // after Continue.
        Scenes.Make<GeneralGameController>("GeneralGameController", g =>
        {
            g.currentWorld = GameWorlds.world1;
            g.currentLevel = GameLevels.level1;
        });
        Scenes.Make<OptionsController>("OptionsController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<DogDataSave>("DogDataSave");
        Scenes.Make<DogEquipHandler>("DogEquipHandler");
        WorldDatabase worlds = Worlds(Farm());
        worlds.SetCurrentLevel(GameWorlds.world1, GameLevels.level1, false);

        // Everything made after this load belongs to the level scene.
        SceneManager.LoadScene("Farm");
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<Camera>("Main Camera", c => c.gameObject.tag = "MainCamera");
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        Scenes.Make<GeneralUI>("GeneralUI");
        Scenes.Make<global::Player>("Alpha");
        // The tests win well within 60 s, so the time star is won. The nest is never destroyed,
        // and its star stays empty.
        StarController fast = Scenes.Make<StarController>("StarTime", s => s.timeToFinish = 60f);
        GameObject nest = new GameObject("Nest");
        StarController burn = Scenes.Make<StarController>("StarNest", s => s.objectsToDestroy = new[] { nest });
        return Scenes.Make<GameController>("GameController", g =>
        {
            g.stars = new[] { fast, burn };
            g.dogTreatsCollected = treats;
        });
    }

    /// <summary>
    /// The objective row is built under an inactive parent, so it serves as the template for the
    /// rows that later appear under objectivesContainer.
    /// </summary>
    static UIVictoryScreen MakeVictoryScreen()
    {
        Transform prefabs = Inactive("Prefabs").transform;
        ObjectiveUIContainer row = Child<ObjectiveUIContainer>(prefabs, "ObjectiveRow");
        row.checkbox = Child<Image>(row.transform, "checkbox");
        row.description = Child<Text>(row.transform, "description");
        row.checkboxSuccess = new Sprite();

        return Scenes.Make<UIVictoryScreen>("VictoryScreen", v =>
        {
            Transform t = v.transform;
            v.completedCanvas = Inactive("CompletedCanvas", t);
            v.fadeBlack = Inactive("FadeBlack", t);
            v.winPanel = Inactive("WinPanel", t);
            Transform win = v.winPanel.transform;
            v.normalPanel = new GameObject("NormalPanel");
            v.normalPanel.transform.SetParent(win);
            v.levelUpPanel = Inactive("LevelUpPanel", win);
            v.img_bg = Child<Image>(win, "bg");
            v.txt_time = Child<Text>(win, "time");
            v.txt_treatsAmount = Child<Text>(win, "treats");
            v.starsPanel = new GameObject("Stars");
            v.starsPanel.transform.SetParent(win);
            // There are three star images for a two-star level; in the first test the unused third
            // one stays empty.
            v.img_stars = new[] { Child<Image>(win, "star1"), Child<Image>(win, "star2"), Child<Image>(win, "star3") };
            v.star_empty = new Sprite();
            v.star_filled = new Sprite();
            v.objectiveInfoContainer = row;
            v.objectivesContainer = new GameObject("Objectives");
            v.objectivesContainer.transform.SetParent(win);
            v.questPanel = Inactive("QuestPanel", win);
            v.questComplete = Inactive("QuestComplete", win);
            v.alphaPose = Child<Image>(win, "alpha");
            // The dog image sits under a "dogSlot" parent. The tests read that parent's active
            // flag to see whether a dog is in the photo.
            v.dogsPose = new[] { Child<Image>(Child<RectTransform>(win, "dogSlot").transform, "dog") };
            // Both buttons start inactive; the tests see them come on only at the end of the
            // screen's sequence.
            v.buttons = new[] { Inactive("btn_continue", win), Inactive("btn_restart", win) };
        });
    }

    [Fact]
    public void WinningShowsTheStarsTreatsAndTimeThenContinueGoesBackToTheMap()
    {
        GameController level = MakeLevel(treats: 4);
        UIVictoryScreen screen = MakeVictoryScreen();
        Button continueButton = screen.buttons[0].AddComponent<Button>();
        continueButton.onClick.AddListener(screen.Continue);
        // 20 s of play (1200 frames) pushes the timer past 15 s and still under the minute, so
        // only the first star is filled.
        Engine.Run(60 * 20);
        Assert.True(level.gameTimer > 15f);

        // The trigger wins on the next frame: one Step later IsVictory is true.
        Scenes.Make<WinLevelOnEnable>("WinTrigger");
        Engine.Step();

        // The screen fades to black first; the results come after the fade.
        Assert.True(GeneralGameController.instance.IsVictory());
        Assert.True(screen.fadeBlack.activeSelf);
        Assert.False(screen.winPanel.activeSelf);
        Assert.Same(screen.star_filled, screen.img_stars[0].sprite);
        Assert.Same(screen.star_empty, screen.img_stars[1].sprite);
        Assert.Same(screen.star_empty, screen.img_stars[2].sprite);
        Assert.Equal("4", screen.txt_treatsAmount.text);
        // Timeline: the win panel is still hidden 3 s after the win, is shown by 4 s, and the rows
        // and buttons are there by 7 s.
        Engine.Run(60 * 3);
        Assert.False(screen.winPanel.activeSelf);

        Engine.Run(60);
        Assert.True(screen.winPanel.activeSelf);
        Assert.False(screen.completedCanvas.activeSelf);
        Assert.Equal(Util.secondsToTime(level.gameTimer), screen.txt_time.text);
        Assert.False(screen.buttons[0].activeSelf);
        // No dogs are equipped in this test, so the photo's slot stays hidden.
        Assert.False(screen.dogsPose[0].transform.parent.gameObject.activeSelf);

        // Each star's row appears with its description; only the star won gets its tick.
        Engine.Run(60 * 3);
        ObjectiveUIContainer[] rows = screen.objectivesContainer.GetComponentsInChildren<ObjectiveUIContainer>();
        Assert.Equal(new[] { "Finish in a minute", "Burn the nest" }, System.Array.ConvertAll(rows, r => r.description.text));
        Assert.True(rows[0].completed);
        Assert.False(rows[1].completed);
        Assert.Equal(Vector3.one, screen.img_stars[1].transform.localScale);
        Assert.True(screen.buttons[0].activeSelf);
        Assert.True(screen.buttons[1].activeSelf);

        // The click reaches screen.Continue through the listener. One Step later the world map is
        // active and the level's record is completed.
        EventSystem.current.PointerClick(continueButton.gameObject);
        Engine.Step();
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
        Assert.True(WorldDatabase.instance.GetLevelRecord(GameWorlds.world1, GameLevels.level1).completed);
    }

    [Fact]
    public void WinningWithASuperDogAndAFullTeamShowsTheSuperDogInThePhotoAndContinue()
    {
        MakeLevel(treats: 0);
        Sprite husky = new Sprite();
        // A Husky super dog and a Corgi passive in slot 0 are equipped. The photo's single slot
        // shows the super dog's win sprite.
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = new List<DogRecord> { new DogRecord { dogRace = DogRace.Husky, img_winDog = husky } });
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = new List<DogRecord> { new DogRecord { dogRace = DogRace.Corgi, img_winDog = new Sprite() } });
        DogEquipHandler.instance.super = DogRace.Husky;
        DogEquipHandler.instance.SetPassive(DogRace.Corgi, 0);
        UIVictoryScreen screen = MakeVictoryScreen();
        Engine.Run(70);

        Scenes.Make<WinLevelOnEnable>("WinTrigger");
        Engine.Step();
        Assert.True(screen.fadeBlack.activeSelf);
        // Seven seconds covers the whole victory sequence, buttons included.
        Engine.Run(60 * 7);

        Assert.True(screen.winPanel.activeSelf);
        Assert.Same(husky, screen.dogsPose[0].sprite);
        Assert.True(screen.dogsPose[0].transform.parent.gameObject.activeSelf);
        Assert.True(screen.buttons[0].activeSelf);
    }

    [Fact]
    public void TheWinTriggerWaitsForThePauseAndANamedNextSceneIsLoadedOnce()
    {
        MakeLevel(treats: 0);
        UIVictoryScreen screen = MakeVictoryScreen();
        Engine.Run(70);

        // While real-time pause is on, the trigger waits: 30 frames pass with no victory. Within
        // 10 frames of the pause lifting, the win happens.
        GeneralGameController.instance.RealTimePause(true);
        Scenes.Make<WinLevelOnEnable>("WinTrigger", w => w.nextScene = "Cutscene");
        Engine.Run(30);
        Assert.False(GeneralGameController.instance.IsVictory());

        GeneralGameController.instance.RealTimePause(false);
        Engine.Run(10);
        Assert.True(GeneralGameController.instance.IsVictory());

        // A second win changes nothing; Continue twice leaves for the named scene once.
        GeneralGameController.instance.Victory("Elsewhere");
        Engine.Run(60 * 7);
        screen.Continue();
        screen.Continue();
        Engine.Step();
        Assert.Equal("Cutscene", SceneManager.GetActiveScene().name);
        // Splitting the output into two pieces means the marker appears exactly once.
        Assert.Equal(2, output.ToString().Split("scene loaded: Cutscene").Length);
        Assert.Equal("", GeneralGameController.instance.nextScene);
    }

    // Job 25's "Alpha" level: a level that raises it does so on its first win only, and the
    // victory screen then shows its level-up panel.
    [Fact]
    public void TheFirstWinOfALevelThatRaisesTheAlphaLevelShowsTheLevelUpPanel()
    {
        // The save controller holds the alphaLevel that is read before the win and after it.
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        GameController level = MakeLevel(treats: 0);
        // With an increase of 1, the first win adds one to the saved Alpha level.
        level.AlphaLevelIncrease = 1;
        UIVictoryScreen screen = MakeVictoryScreen();
        Engine.Run(70);
        int alphaLevel = save.gameSaveData.playerCharacterData.alphaLevel;

        GeneralGameController.instance.Victory();
        Engine.Run(60 * 4);
        Assert.Equal(alphaLevel + 1, save.gameSaveData.playerCharacterData.alphaLevel);
        Assert.True(screen.levelUpPanel.activeSelf);
        Assert.False(screen.normalPanel.activeSelf);

        // Won again: the level was completed before, so the Alpha level stays.
        GeneralGameController.instance.GameEntered();
        GeneralGameController.instance.Victory();
        Assert.Equal(alphaLevel + 1, save.gameSaveData.playerCharacterData.alphaLevel);
    }

    static UIDefeatedScreen MakeDefeatScreen()
    {
        // The only tip is tied to world1 level1, the level MakeLevel makes current, so the defeat
        // screen shows it.
        GameOverTip tip = new GameOverTip { title = "Build early", tip = "Towers cost less than a lost van.", world = GameWorlds.world1, level = GameLevels.level1 };
        Scenes.Make<GameOverTipsDatabase>("GameOverTipsDatabase", d => d.tips = new List<GameOverTip> { tip });
        return Scenes.Make<UIDefeatedScreen>("DefeatScreen", d =>
        {
            // The container stays hidden until the defeat. The menu is where the test adds its
            // Retry button.
            d.defeatedContainer = Inactive("DefeatedContainer", d.transform);
            d.menu = new GameObject("Menu");
            d.menu.transform.SetParent(d.defeatedContainer.transform);
            d.lightAtTheEndOfTheTunel = Child<RectTransform>(d.transform, "light");
            d.tipArea = Child<ui_gameOverTIp>(d.defeatedContainer.transform, "tip");
            d.tipArea.txt_title = Child<Text>(d.tipArea.transform, "title");
            d.tipArea.txt_tip = Child<Text>(d.tipArea.transform, "text");
            d.tipArea.img_icon = Child<Image>(d.tipArea.transform, "icon");
        });
    }

    [Fact]
    public void LosingShowsTheDefeatWithATipAndRetryReloadsTheLevel()
    {
        MakeLevel(treats: 2);
        UIDefeatedScreen screen = MakeDefeatScreen();
        Button retry = Child<Button>(screen.menu.transform, "btn_retry");
        retry.onClick.AddListener(screen.Retry);
        Engine.Run(70);

        // With a 1 s delay, the screen is still hidden after 30 frames (half a second) and shown
        // once 70 frames have passed.
        Scenes.Make<LoseLevelOnEnable>("LoseTrigger", l => l.delay = 1f);
        Engine.Run(30);
        Assert.False(screen.defeatedContainer.activeSelf);
        Engine.Run(40);

        Assert.True(GeneralGameController.instance.IsGameOver());
        Assert.True(screen.defeatedContainer.activeSelf);
        Assert.Equal("Build early", screen.tipArea.txt_title.text);
        Assert.Equal("Towers cost less than a lost van.", screen.tipArea.txt_tip.text);
        // The game stops and cannot be paused over the defeat.
        Assert.True(GeneralGameController.instance.IsRealTimePause());
        // TryPause during the defeat leaves IsPaused false.
        GeneralGameController.instance.TryPause();
        Assert.False(GeneralGameController.instance.IsPaused());

        EventSystem.current.PointerClick(retry.gameObject);
        Engine.Run(5);
        // The count minus one is the number of loads: MakeLevel's load and Retry's reload make
        // two.
        Assert.Equal(2, output.ToString().Split("scene loaded: Farm").Length - 1);
        Assert.Equal("Farm", SceneManager.GetActiveScene().name);
        // After the reload, the game-over state and the real-time pause are both cleared.
        Assert.False(GeneralGameController.instance.IsGameOver());
        Assert.False(GeneralGameController.instance.IsRealTimePause());
    }

    [Fact]
    public void ExitFromTheDefeatGoesToTheMapOfTheLevel()
    {
        MakeLevel(treats: 0);
        UIDefeatedScreen screen = MakeDefeatScreen();
        Engine.Run(70);
        // The defeat is raised directly here, with no lose trigger.
        GeneralGameController.instance.GameOver(false, true);
        Engine.Step();

        // Exit leaves for the map of world 1, the world of the current level.
        screen.Exit();
        Engine.Step();
        Assert.Equal("World1Map", SceneManager.GetActiveScene().name);
    }
}
