using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Scenes;
using static PlayerScene;

// An enemy of a level driven by its CharacterAiStateManager (the ponder, chase and attack states
// as components of the enemy, as its prefab holds them) on the battlefield grid, and the player's
// character standing in the same lane (built as in CharacterStatesTests). Both stand on the
// floor; the frame loop runs the AI's raycasts, its movement and its attacks.
public class EnemyAiTests : EngineTest
{
    // A basic attack: start-up 0-3, active 4-6, recovery 7-20, 10 damage.
    static GameObject AttackPrefab()
    {
        GameObject go = Inactive("Punch");
        Attack attack = go.AddComponent<Attack>();
        attack.startUp = new Vector2(0f, 3f);
        attack.active = new Vector2(4f, 6f);
        attack.recovery = new Vector2(7f, 20f);
        attack.damage = 10f;
        attack.hitStun = 5;

        GameObject box = new GameObject("Hitbox");
        box.SetActive(false);
        box.transform.SetParent(go.transform, false);
        box.transform.localPosition = new Vector3(1f, 0f, 0f);
        BoxCollider col = box.AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.size = new Vector3(1.6f, 1f, 1f);
        attack.hitbox = box.AddComponent<Hitbox>();
        attack.hitbox.damageType = Global.DamageType.normal;
        attack.hitbox.attackProperties = new AttackProperties();
        attack.hitbox.statusEffects = new List<Global.StatusEffects>();
        return go;
    }

    // A character body as a level holds it: body, actor, behaviour, state manager, hurtbox and
    // floor check. more adds the parts of its kind before it wakes.
    static Actor Character(string name, Global.Factions faction, float x, System.Action<GameObject> more)
    {
        GameObject body = new GameObject(name);
        body.SetActive(false);
        body.transform.position = new Vector3(x, 0.5f, 0f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        Actor actor = body.AddComponent<Actor>();
        actor.faction = faction;
        actor.MaxHP = 100f;
        actor.MaxSTA = 100f;
        ActorCharacterBehaviour behaviour = body.AddComponent<ActorCharacterBehaviour>();
        behaviour.noKnockbackHitbox = true;
        behaviour.runSpeed = 3f;
        body.AddComponent<ActorCharacterStateManager>();

        AddHurtbox(body, trigger: true);

        AddFloorCheck(body);

        more(body);
        body.SetActive(true);
        return actor;
    }

    static Actor Player()
    {
        return Character("Alpha", Global.Factions.Alpha, 0f, body =>
        {
            body.GetComponent<ActorCharacterStateManager>().playerCharacter = true;
            body.AddComponent<PlayerInput>();
            body.AddComponent<global::Player>();
        });
    }

    // A melee hunter: it looks for foes within 10 units each side, chases them and punches
    // within 1.5 units.
    static CharacterAiStateManager Grunt(float x)
    {
        CharacterAiStateManager ai = null;
        Character("Grunt", Global.Factions.StPetrol, x, body =>
        {
            ActorCharacterBehaviour behaviour = body.GetComponent<ActorCharacterBehaviour>();
            behaviour.basicAttack = AttackPrefab();
            ai = body.AddComponent<CharacterAiStateManager>();
            ai.AI_melee = true;
            ai.AI_hunter = true;
            ai.targetInterestRange = new Vector2(20f, 1f);
            ai.mask = ~(1 << FloorLayer);
            ai.state_ponder = body.AddComponent<CharacterAIState_Ponder>();
            ai.state_chase = body.AddComponent<CharacterAIState_Chase>();
            ai.state_attack = body.AddComponent<CharacterAIState_Attack>();
            ai.state_attack.meleeDetectionRange = 1.5f;
            ai.state_attack.canMelee = 1f;
        });
        return ai;
    }

    void BuildLevel()
    {
        Controllers();
        GameObject square = Inactive("GridSquare");
        GridSquare gridSquare = square.AddComponent<GridSquare>();
        gridSquare.squareFill = new GameObject("Fill").AddComponent<SpriteRenderer>();
        gridSquare.squareRim = new GameObject("Rim").AddComponent<SpriteRenderer>();
        Scenes.Make<GridSystem>("GridSystem", g =>
        {
            g.gridSize = new Vector2(10f, 3f);
            g.squareSize = new Vector2(2f, 2f);
            g.gridSquarePrefab = gridSquare;
            g.gridVerticalLinesPrefab = Inactive("GridLine");
            g.laneLinesContainer = new GameObject("LaneLines");
            g.gridLinesContainer = new GameObject("GridLines");
        });
        Floor();
    }

    [Fact]
    public void AHunterChasesThePlayerDownItsLaneAndPunchesItInReach()
    {
        BuildLevel();
        Actor player = Player();
        CharacterAiStateManager grunt = Grunt(7f);
        Engine.Run(5);
        Assert.Equal(100f, player.HP);

        // It finds the player 7 units away, turns to it and walks up to it.
        Engine.Run(30);
        Assert.Same(player, grunt.targetActor);
        Assert.True(grunt.transform.position.x < 6.5f, "the grunt stayed at " + grunt.transform.position.x);
        Assert.True(grunt.characterBehaviour.facingLeft);

        // In reach, it punches.
        for (int i = 0; i < 300 && player.HP == 100f; i++) Engine.Step();
        Assert.Equal(90f, player.HP);
        Assert.InRange(grunt.transform.position.x, 1f, 2.5f);
    }

    [Fact]
    public async Task AHunterThatKnocksOutTheOnlyPlayerLeavesTheGameRunning()
    {
        BuildLevel();
        Actor player = Player();
        Scenes.Make<MultiplayerController>("MultiplayerController", m => m.players = new List<global::Player> { player.GetComponent<global::Player>() });
        CharacterAiStateManager grunt = Grunt(3f);
        grunt.AI_huntForPlayer = true;
        player.HP = 10f;

        // The grunt walks up and punches the player out, then keeps going about its frames.
        Task frames = Task.Run(() =>
        {
            for (int i = 0; i < 300 && player.HP > 0f; i++) Engine.Step();
            Engine.Run(60);
        });
        Assert.True(await Task.WhenAny(frames, Task.Delay(TimeSpan.FromSeconds(10))) == frames, "the game froze after the player went down");
        Assert.Equal(0f, player.HP);
        Assert.Same(player, grunt.targetActor);
    }
}
