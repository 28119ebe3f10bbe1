using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The developer console of a level: F1 opens it (pausing the game), a typed command is sent by the
// command field's submit event to CheckCommand (the scene wires it in the inspector, as the
// test does here), and the answer is printed in the console log.
public class DebugConsoleTests : EngineTest
{
    static DebugConsole MakeConsole()
    {
        Scenes.Make<EventSystem>("EventSystem").gameObject.AddComponent<Rewired.RewiredStandaloneInputModule>();
        GameObject container = new GameObject("ConsoleContainer");
        container.SetActive(false);
        return Scenes.Make<DebugConsole>("DebugConsole", c =>
        {
            c.consoleContainer = container;
            c.tbx_console = Child<Text>(container, "log");
            c.tbx_command = Child<InputField>(container, "command");
            c.tbx_command.onEndEdit.AddListener(c.CheckCommand);
        });
    }

    // The level: its controllers, the HUD's scrap counter, and the player and base that
    // StuffLocator points at.
    static Text MakeLevel()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<TrackerActor>("TrackerActor");
        Text scrap = new GameObject("txt_scrap").AddComponent<Text>();
        Scenes.Make<GeneralUI>("GeneralUI", u => u.txt_scrap = scrap);
        Scenes.Make<GameController>("GameController", g => g.initialScrap = 100);
        Actor player = Scenes.Make<Actor>("Alpha", a => { a.MaxHP = 100; a.HP = 100; });
        Actor playerBase = Scenes.Make<Actor>("Van", a => { a.MaxHP = 500; a.HP = 500; });
        Scenes.Make<StuffLocator>("StuffLocator", s => { s.player = player; s.playerBase = playerBase; });
        return scrap;
    }

    static void PressF1()
    {
        Engine.SetKey(KeyCode.F1, true);
        Engine.Step();
        Engine.SetKey(KeyCode.F1, false);
        Engine.Step();
    }

    // Typed in the selected command field and submitted with the pad's UISubmit.
    static void Submit(DebugConsole console, string command)
    {
        console.tbx_command.text = command;
        Pad.Tap("UISubmit");
        Engine.Run(3);
    }

    static void Type(DebugConsole console, string command)
    {
        console.tbx_command.text = command;
        console.CheckCommand(console.tbx_command.text);
        Engine.Run(3);
    }

    [Fact]
    public void F1OpensTheConsoleAndATypedCommandAddsScrapToTheHud()
    {
        Text hudScrap = MakeLevel();
        DebugConsole console = MakeConsole();
        Engine.Run(2);
        Assert.Equal("100", hudScrap.text);

        PressF1();
        Assert.True(console.consoleContainer.activeSelf);
        Assert.Same(console.tbx_command.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(0f, Time.timeScale);

        Submit(console, "game addscrap 50");
        Assert.Equal("game addscrap 50 : 50 scrap added.\n", console.tbx_console.text);
        Assert.Equal("150", hudScrap.text);
        Assert.Equal("", console.tbx_command.text);
        Assert.Same(console.tbx_command.gameObject, EventSystem.current.currentSelectedGameObject);
        Submit(console, "teleport");
        Assert.EndsWith("\nteleport : Invalid command...\n", console.tbx_console.text);

        PressF1();
        Assert.False(console.consoleContainer.activeSelf);
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CommandsAnswerForWrongWordsMissingValuesAndMissingLevelObjects()
    {
        DebugConsole console = MakeConsole();
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Engine.Step();

        Type(console, "   ");
        Type(console, "teleport");
        Type(console, "Game.addscrap 5");
        Type(console, "game.addscrap five");
        Type(console, "game addscrap");
        Type(console, "game.addscrap 5");
        Type(console, "player.sethp 5");
        Type(console, "grid.energize");

        Assert.Equal(
            "teleport : Invalid command...\n" +
            "Game.addscrap 5 : Invalid command...\n" +
            "game.addscrap five : Not a value!\n" +
            "game addscrap : Please specify scrap amount.\n" +
            "game.addscrap 5 : Not in a game!\n" +
            "player.sethp 5 : Not in a game!\n" +
            "grid.energize : \n",
            console.tbx_console.text);
    }

    [Fact]
    public void PlayerAndBaseCommandsChangeTheirActorsAndAnEnemySpawnsAboveThePlayer()
    {
        MakeLevel();
        DebugConsole console = MakeConsole();
        GameObject heavy = new GameObject("HeavyPrefab");
        Scenes.Make<EnemiesDatabase>("EnemiesDatabase", e => e.enemies = new List<EnemyRecord>
        {
            new EnemyRecord { enemy = EnemyType.heavy1, enemyObject = new AssetReference(heavy) },
        });
        Engine.Step();
        StuffLocator.instance.player.transform.position = new Vector3(3, 0, 0);

        Type(console, "player.setmaxhp 300");
        Type(console, "player.maxouthp");
        Type(console, "base.sethp 20");
        Type(console, "game.godmode");
        Type(console, "spawn.enemy heavy1");
        Type(console, "spawn.enemy dragon");

        Assert.Equal(300f, StuffLocator.instance.player.HP);
        Assert.Equal(20f, StuffLocator.instance.playerBase.HP);
        Assert.True(StuffLocator.instance.player.godMode && StuffLocator.instance.playerBase.godMode);
        Assert.EndsWith("spawn.enemy heavy1 : \nspawn.enemy dragon : Enemy not found.\n", console.tbx_console.text);

        GameObject spawned = GameObject.Find("HeavyPrefab(Clone)");
        Assert.NotNull(spawned);
        Assert.Equal(new Vector3(3, 12, 0), spawned.transform.position);
    }
}
