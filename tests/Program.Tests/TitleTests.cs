/*
 * Checks the title scene by feeding it input lines and asserting on the menu selection, save files
 * in dataFolder, the active scene and options kept across runs. The helpers build on each other.
 * Title builds the scene and idles. NewGame walks from the title through the slot choice and the
 * fade. TitleWithSavedSlot saves a slot through NewGame and then resets the engine, so the next
 * Title reads the save file as a fresh run would. Idle sends an empty line per frame, so waits are
 * counted in lines.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The start: the title scene as the host builds it (TitleScene), driven by typed Rewired actions
// (TitleScene.RunLine) as a player would: the save slots, new game, continue and load, options.
public class TitleTests : EngineTest
{
    static void Run(params string[] lines)
    {
        foreach (string line in lines) TitleScene.RunLine(line);
    }

    static void Idle(int frames)
    {
        for (int i = 0; i < frames; i++) TitleScene.RunLine("");
    }

    /// <summary>
    /// The caption of whatever the EventSystem has selected, compared against button texts such as
    /// "New Game" or "Slot 1".
    /// </summary>
    static string Selected => TitleScene.Caption(EventSystem.current.currentSelectedGameObject);

    static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Slots are zero-based in file names: slot 1 is save1.json, shown in the menu as "Slot 2".
    /// </summary>
    string SlotPath(int slot) => Path.Combine(dataFolder, "save" + slot + ".json");

    // The title, once it has focused its first button.
    static TitleScene.Objects Title()
    {
        TitleScene.Objects title = TitleScene.Build();
        Idle(10);
        return title;
    }

    // From a title with no saved slot: New Game in a slot (picked in the file select), through
    // the fade to the tutorial scene.
    static void NewGame(int slot)
    {
        Run("UISubmit");
        Idle(3);
        // Every -1 press is followed by an empty line, so slot n moves the selection down n times
        // from Slot 1; slot 2 ends on "Slot 3".
        for (int i = 0; i < slot; i++) Run("UIVertical=-1", "");
        Run("UISubmit");
        Idle(40);
    }

    // A slot saved through the game's own path, then the next run's title.
    TitleScene.Objects TitleWithSavedSlot(int slot)
    {
        Title();
        NewGame(slot);
        // The reset clears the scene, but the save file written to dataFolder remains for the next
        // Title.
        Engine.Reset();
        return Title();
    }

    [Fact]
    public void WithNoSavedSlotContinueAndLoadAreHiddenAndNewGameIsSelected()
    {
        TitleScene.Objects title = Title();

        Assert.False(title.menu.btn_continue.activeSelf);
        Assert.False(title.menu.btn_load.activeSelf);
        Assert.Equal("New Game", Selected);
    }

    [Fact]
    public void NewGameOnASlotSavesItRebuildsTheSingletonsAndLoadsTheTutorial()
    {
        Title();
        WorldDatabase before = WorldDatabase.instance;
        Assert.NotNull(before);

        Run("UISubmit");
        Idle(3);
        Assert.Equal("Slot 1", Selected);
        Run("UIVertical=-1", "");
        Assert.Equal("Slot 2", Selected);
        Run("UISubmit");
        Idle(40);

        GameSaveData saved = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(SlotPath(1)));
        Assert.Equal(GameWorlds.chapter0, saved.playerCharacterData.currentGameWorld);
        Assert.False(File.Exists(SlotPath(0)));
        // The comparison uses Unity's object equality, which is true for a destroyed object, so
        // the old WorldDatabase was destroyed and a new one loaded.
        Assert.True(before == null);
        Assert.NotNull(WorldDatabase.instance);
        Assert.True(WorldDatabase.instance.loaded);
        Assert.Equal(TitleScene.TutorialScene, ActiveScene);
    }

    [Fact]
    public void NewGameOnASavedSlotAsksFirstAndNoKeepsTheSlot()
    {
        TitleScene.Objects title = TitleWithSavedSlot(0);
        string saved = File.ReadAllText(SlotPath(0));

        // With a saved slot, the selection starts on Continue; the buttons run Continue, Load, New
        // Game, so two moves reach New Game.
        Run("UIVertical=-1", "", "UIVertical=-1", "");
        Assert.Equal("New Game", Selected);
        Run("UISubmit");
        Idle(3);
        // This picks Slot 1, the saved slot 0, so a Yes/No confirmation opens instead of a new
        // game.
        Run("UISubmit");
        Idle(3);
        Assert.Equal("Yes", Selected);
        Run("UIHorizontal=1", "");
        Assert.Equal("No", Selected);
        Run("UISubmit");
        Idle(30);

        // Answering No leaves the save untouched and returns to the file select, still in the
        // Start scene.
        Assert.Equal(saved, File.ReadAllText(SlotPath(0)));
        Assert.Equal("Start", ActiveScene);
        Assert.True(title.menu.screen_fileSelect.activeSelf);
        Assert.Equal("Slot 1", Selected);
    }

    [Fact]
    public void ContinueLoadsTheLatestSlotAndTheWorldScene()
    {
        TitleScene.Objects title = TitleWithSavedSlot(2);
        // The saved ticks identify this slot's data once Continue has loaded it.
        long lastSave = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(SlotPath(2))).lastSaveTicks;

        Assert.True(title.menu.btn_load.activeSelf);
        Assert.Equal("Continue", Selected);
        Run("UISubmit");
        Idle(40);

        Assert.True(GameSaveDataController.instance.loaded);
        Assert.Equal(lastSave, GameSaveDataController.instance.gameSaveData.lastSaveTicks);
        Assert.Equal(TitleScene.WorldScene, ActiveScene);
    }

    [Fact]
    public void LoadShowsTheSlotsAndAnEmptySlotStartsANewGame()
    {
        TitleScene.Objects title = TitleWithSavedSlot(1);

        Run("UIVertical=-1", "", "UISubmit");
        Idle(3);
        // Card 1 shows slot 1's fresh-game values, while card 0 stays empty.
        UISaveFile card = title.cards[1];
        Assert.True(card.fileData.activeSelf);
        Assert.Equal("Chapter 0", card.txt_currentWorld.text);
        Assert.Equal("Lvl 1", card.txt_alphaLevel.text);
        Assert.Equal("0", card.txt_dogsSaved.text);
        Assert.Equal("0:00", card.txt_playTime.text);
        Assert.True(title.cards[0].emptyFile.activeSelf);
        Assert.False(title.cards[0].fileData.activeSelf);

        Assert.Equal("Slot 1", Selected);
        // Slot 1 is the empty slot 0, so submitting starts a new game and writes save0.json.
        Run("UISubmit");
        Idle(40);

        Assert.True(File.Exists(SlotPath(0)));
        Assert.Equal(TitleScene.TutorialScene, ActiveScene);
    }

    [Fact]
    public void OptionsChosenOnTheTitleAreKeptForTheNextRun()
    {
        TitleScene.Objects title = Title();
        Run("UIVertical=-1", "", "UISubmit");
        Idle(3);
        Assert.Equal("Audio", Selected);
        Assert.Equal("100", title.music.txt_value.text);

        // Music volume down by half, then the grid switch on.
        Run("UISubmit");
        Idle(2);
        Assert.Equal("Music", Selected);
        // Each press lowers the value by one: 50 presses take 100 to 50.
        for (int i = 0; i < 50; i++) Run("Horizontal=-1");
        Assert.Equal("50", title.music.txt_value.text);
        Run("UICancel Cancel", "", "UIVertical=-1", "", "UISubmit", "");
        Assert.Equal("Show grid", Selected);
        Assert.False(title.grid.optionOn.activeSelf);
        Run("UISubmit", "");
        Assert.True(title.grid.optionOn.activeSelf);

        // Back to the tabs, then out of the options screen.
        Run("UICancel Cancel", "");
        Assert.Equal("Gameplay", Selected);
        Run("UICancel");
        Idle(10);
        Assert.False(title.options.optionsContainer.activeSelf);
        Assert.Equal("Options", Selected);

        // A new run must pick up the saved options; the extra step lets them reach the FMOD music
        // VCA, where 50 reads as 0.5 to two decimal places.
        Engine.Reset();
        title = Title();
        Engine.Step();
        FMODUnity.RuntimeManager.GetVCA("vca:/music").getVolume(out float music);
        Assert.Equal(0.5f, music, 2);
        Run("UIVertical=-1", "", "UISubmit");
        Idle(3);
        Assert.Equal("50", title.music.txt_value.text);
        Run("UIVertical=-1", "");
        Assert.True(title.grid.optionOn.activeSelf);
    }
}
