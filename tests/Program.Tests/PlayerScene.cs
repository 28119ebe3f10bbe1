using System;
using UnityEngine;
using static Scenes;

// The player's character as a level holds it (Actor, behaviour, state manager, PlayerInput and
// Player on a body that stands on a floor, with its hurtbox and floor check), and the persistent
// controllers it needs; first built in CharacterStatesTests.
public static class PlayerScene
{
    public const int FloorLayer = 8;

    // The persistent controllers of a level with characters (GeneralUI too, unless the test builds
    // its own with inspector values).
    public static void Controllers(int numPlayers = 1, bool generalUI = true)
    {
        Make<GeneralGameController>("GeneralGameController");
        Make<OptionsController>("OptionsController");
        Make<InputBuffer>("InputBuffer", b => b.numPlayers = numPlayers);
        Make<TrackerActor>("TrackerActor");
        Make<TrackerCharacterBehaviour>("TrackerCharacterBehaviour");
        Make<EffectsPool>("EffectsPool");
        if (generalUI) Make<GeneralUI>("GeneralUI");
    }

    // A wide floor whose top is at y = 0.
    public static BoxCollider Floor() => Make<BoxCollider>("Floor", f =>
    {
        f.gameObject.layer = FloorLayer;
        f.transform.position = new Vector3(0f, -0.5f, 0f);
        f.size = new Vector3(200f, 1f, 200f);
    });

    // The character (faction Alpha, 100 HP and stamina) at `position`, driven by pad `playerId`.
    // `more` adds the test's own components to the body before it comes to life.
    public static global::Player Character(Vector3 position, string name = "Alpha", int playerId = 0, float runSpeed = 0f,
        bool hurtbox = true, Action<GameObject> more = null)
    {
        GameObject body = Inactive(name);
        body.transform.position = position;
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        Actor actor = body.AddComponent<Actor>();
        actor.faction = Global.Factions.Alpha;
        actor.MaxHP = 100f;
        actor.MaxSTA = 100f;
        ActorCharacterBehaviour behaviour = body.AddComponent<ActorCharacterBehaviour>();
        behaviour.noKnockbackHitbox = true;
        behaviour.runSpeed = runSpeed;
        body.AddComponent<ActorCharacterStateManager>().playerCharacter = true;
        body.AddComponent<PlayerInput>().playerId = playerId;
        global::Player player = body.AddComponent<global::Player>();
        if (hurtbox) AddHurtbox(body);
        AddFloorCheck(body);
        more?.Invoke(body);
        body.SetActive(true);
        return player;
    }

    // The body's hurtbox (with a trigger collider of its own if `trigger`).
    public static Hurtbox AddHurtbox(GameObject body, bool trigger = false)
    {
        GameObject box = new GameObject("Hurtbox");
        box.transform.SetParent(body.transform, false);
        if (trigger) box.AddComponent<BoxCollider>().isTrigger = true;
        return box.AddComponent<Hurtbox>();
    }

    // The body's floor check, 0.6 high, finding the floor layer.
    public static FloorCheck AddFloorCheck(GameObject body)
    {
        GameObject feet = Inactive("FloorCheck");
        feet.transform.SetParent(body.transform, false);
        FloorCheck floorCheck = feet.AddComponent<FloorCheck>();
        floorCheck.actorHeight = 0.6f;
        floorCheck.mask = 1 << FloorLayer;
        feet.SetActive(true);
        return floorCheck;
    }
}
