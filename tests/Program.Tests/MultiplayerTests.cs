/*
 * Checks that the play mode chosen in the camp still applies in a level loaded afterwards,
 * deciding whether the second character stays in play, how actor HP is scaled and how reviving
 * costs are paid in co-op. In a test, BuildCamp runs before BuildLevel, and the MultiplayerHandler
 * made in the camp carries the mode into the level; tests that skip the camp make the handler
 * themselves. Input goes through Rewired players 0 and 1 (Tap, SetAxis) and through the
 * EventSystem. The asserts read the instances of MultiplayerHandler, MultiplayerController,
 * GameController and Player.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static PlayerScene;

// Multiplayer join / co-op: the camp's join and exit buttons set the persistent play mode, and the
// level then keeps its second player (driven by the second pad) in co-op, or puts it away in solo.
public class MultiplayerTests : EngineTest
{
    /// <summary>
    /// These are set by BuildCamp and read by the camp asserts; each test gets its own copies.
    /// </summary>
    GameObject joinButton, exitButton, soloFigure, coopFigures, joinBlink;

    // The camp's join menu: the persistent MultiplayerHandler, and MultiplayerJoinNew with its two
    // buttons wired to SetToCoopMode / SetToSingleMode as the scene wires them.
    MultiplayerJoinNew BuildCamp()
    {
        SceneManager.LoadScene("Camp");
        // The Rewired input module sits on the EventSystem's object, so a pad's UISubmit presses
        // the selected button.
        Scenes.Make<RewiredStandaloneInputModule>("EventSystem", m => m.gameObject.AddComponent<EventSystem>());
        Scenes.Make<MultiplayerHandler>("MultiplayerHandler");
        joinButton = Scenes.Make<Button>("btn_join").gameObject;
        exitButton = Scenes.Make<Button>("btn_exit").gameObject;
        soloFigure = new GameObject("Alpha solo");
        coopFigures = new GameObject("Alpha and TJuan");
        joinBlink = new GameObject("Blink to co-op");
        joinBlink.SetActive(false);
        MultiplayerJoinNew join = Scenes.Make<MultiplayerJoinNew>("MultiplayerJoin", j =>
        {
            j.btn_join = joinButton;
            j.btn_exit = exitButton;
            j.activateIfCoop = new[] { coopFigures };
            // The solo figure is hidden both when the camp opens in co-op and on joining, while
            // the co-op figures are hidden on exit.
            j.deactivateIfCoop = new[] { soloFigure };
            j.activateOnJoin = new[] { joinBlink };
            j.deactivateOnJoin = new[] { soloFigure };
            j.activateOnExit = new GameObject[0];
            j.deactivateOnExit = new[] { coopFigures };
        });
        joinButton.GetComponent<Button>().onClick.AddListener(join.SetToCoopMode);
        exitButton.GetComponent<Button>().onClick.AddListener(join.SetToSingleMode);
        return join;
    }

    // A level with two player characters in its MultiplayerController, an enemy, and a
    // GameController that applies the play mode once the level is set up. The scene wakes in its
    // order: the MultiplayerController before the actors, whose inspector MaxHP (100 for the
    // characters, 200 for the enemy) grows by half per extra player.
    static (global::Player alpha, global::Player tjuan, Actor enemy) BuildLevel()
    {
        SceneManager.LoadScene("Level");
        Controllers(2);
        Floor();
        // The actors' parent starts inactive, so the characters and the enemy wake together only
        // at SetActive(true), after the MultiplayerController holds both players.
        GameObject actors = Inactive("Actors");
        // This runs for each character: it puts the character under the inactive parent and sets
        // the 0.5 increase per extra player.
        System.Action<GameObject> inLevel = b => { b.transform.SetParent(actors.transform); b.GetComponent<Actor>().multiplayer_hpPercentIncrease = 0.5f; };
        global::Player alpha = Character(new Vector3(0f, 0.5f, 0f), "Alpha", 0, 6f, more: inLevel);
        global::Player tjuan = Character(new Vector3(-3f, 0.5f, 0f), "TJuan", 1, 6f, more: inLevel);
        Actor enemy = Child<Actor>(actors, "Enemy");
        enemy.gameObject.AddComponent<Rigidbody>().useGravity = false;
        enemy.faction = Global.Factions.StPetrol;
        enemy.MaxHP = 200f;
        enemy.multiplayer_hpPercentIncrease = 0.5f;
        Scenes.Make<MultiplayerController>("MultiplayerController", m => m.players = new List<global::Player> { alpha, tjuan });
        actors.SetActive(true);
        Scenes.Make<GameController>("GameController");
        // Twenty frames let the GameController apply the play mode once the level is set up.
        Engine.Run(20);
        return (alpha, tjuan, enemy);
    }

    [Fact]
    public void JoiningInTheCampBringsTheSecondPadsCharacterIntoTheLevel()
    {
        BuildCamp();
        Engine.Step();
        Assert.True(joinButton.activeSelf);
        Assert.False(exitButton.activeSelf);
        Assert.True(soloFigure.activeSelf);
        Assert.False(coopFigures.activeSelf);

        // The player picks "join" with the pad.
        EventSystem.current.SetSelectedGameObject(joinButton);
        // Tapping UISubmit on player 0 presses the selected join button through the input module.
        ReInput.players.GetPlayer(0).Tap("UISubmit");
        Engine.Step();
        Assert.Equal(playModes.coopPlayer, MultiplayerHandler.instance.playMode);
        Assert.False(joinButton.activeSelf);
        Assert.True(exitButton.activeSelf);
        Assert.True(joinBlink.activeSelf);
        Assert.False(soloFigure.activeSelf);

        var (alpha, tjuan, _) = BuildLevel();
        Assert.True(tjuan.gameObject.activeSelf);
        Assert.Equal(2, MultiplayerController.instance.players.Count);
        Assert.Same(alpha, global::Player.instance);

        // The second pad runs the second character only.
        float alphaX = alpha.transform.position.x, tjuanX = tjuan.transform.position.x;
        ReInput.players.GetPlayer(1).SetAxis("Horizontal", 1f);
        Engine.Run(20);
        Assert.True(tjuan.transform.position.x > tjuanX + 0.5f);
        // Alpha's x must stay equal to two decimal places, which shows that pad 1 moved only
        // TJuan.
        Assert.Equal(alphaX, alpha.transform.position.x, 2);
    }

    [Fact]
    public void LeavingCoopInTheCampPutsTheSecondCharacterAwayInTheLevel()
    {
        BuildCamp();
        // The mode is set before the first frame, so the camp wakes already in co-op.
        MultiplayerHandler.instance.SetCoopPlayerMode();
        Engine.Step();
        // The camp opened in co-op shows the co-op figures and the exit button.
        Assert.True(coopFigures.activeSelf);
        Assert.False(soloFigure.activeSelf);
        Assert.True(exitButton.activeSelf);

        EventSystem.current.PointerClick(exitButton);
        Assert.Equal(playModes.singlePlayer, MultiplayerHandler.instance.playMode);
        Assert.False(coopFigures.activeSelf);
        Assert.True(joinButton.activeSelf);

        var (alpha, tjuan, _) = BuildLevel();
        Assert.False(tjuan.gameObject.activeSelf);
        // In solo the controller's list shrinks to Alpha alone.
        Assert.Equal(new[] { alpha }, MultiplayerController.instance.players);

        // The first pad still runs the first character.
        float x = alpha.transform.position.x;
        ReInput.players.GetPlayer(0).SetAxis("Horizontal", 1f);
        Engine.Run(20);
        Assert.True(alpha.transform.position.x > x + 0.5f);
    }

    [Fact]
    public void InSoloTheLevelsActorsKeepTheirInspectorHpAndInCoopItIsScaled()
    {
        Scenes.Make<MultiplayerHandler>("MultiplayerHandler");
        var (alpha, tjuan, enemy) = BuildLevel();
        // In solo, with one player, there is no increase, so the inspector values stay at 100 and
        // 200.
        Assert.Equal(100f, alpha.actor.MaxHP);
        Assert.Equal(100f, alpha.actor.HP);
        Assert.Equal(200f, enemy.MaxHP);
        Assert.False(tjuan.gameObject.activeSelf);

        MultiplayerHandler.instance.SetCoopPlayerMode();
        (alpha, _, enemy) = BuildLevel();
        Assert.Equal(150f, alpha.actor.MaxHP);
        Assert.Equal(150f, alpha.actor.HP);
        Assert.Equal(300f, enemy.MaxHP);
    }

    [Fact]
    public void ReviverWithTooLittleStaminaKeepsTheirScrapAndWithEnoughPaysItOnce()
    {
        Scenes.Make<MultiplayerHandler>("MultiplayerHandler").SetCoopPlayerMode();
        var (alpha, tjuan, _) = BuildLevel();
        // TJuan is killed, the player holds 30 scrap, and Alpha's 10 stamina is below the revive's
        // stamina cost of 40.
        tjuan.actor.TakeDamage(tjuan.actor.MaxHP, 0, 0f, 0f, 0f, 0f, null, Global.DamageType.neutral, new AttackProperties());
        GameController.instance.AddScrap(30);
        alpha.actor.STA = 10f;
        Scenes.Make<ReviveInteraction>("ReviveZone", r =>
        {
            r.transform.position = tjuan.transform.position;
            BoxCollider zone = r.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            // TJuan stands at x = -3, so a zone 7 wide spans -6.5 to 0.5 in x and takes in Alpha
            // at x = 0.
            zone.size = new Vector3(7f, 2f, 2f);
            r.initialScrapCost = 10;
            r.initialStaminaCost = 40;
            r.reviveSkill = Inactive("Skill_Revive").AddComponent<Skill_Revive>();
            r.stuffToActivate = r.stuffToDeactivate = new GameObject[0];
            r.stuffToActivateWhileInteracting = r.stuffToDeactivateWhileInteracting = new GameObject[0];
        }, tjuan.transform);
        // Forty frames let the trigger register Alpha in the zone before the first attempt.
        Engine.Run(40);

        Pad.Tap("UISubmit");
        Engine.Run(5);
        // With too little stamina the attempt takes no scrap and gives Alpha no Skill_Revive.
        Assert.Equal(30, GameController.instance.GetScrap());
        Assert.Null(alpha.GetComponentInChildren<Skill_Revive>(true));

        alpha.actor.STA = 100f;
        Pad.Tap("UISubmit");
        Engine.Run(5);
        // With enough stamina the 10 scrap is paid once, leaving 30 − 10 = 20, and Alpha now
        // carries the revive skill.
        Assert.Equal(20, GameController.instance.GetScrap());
        Assert.NotNull(alpha.GetComponentInChildren<Skill_Revive>(true));
    }
}
