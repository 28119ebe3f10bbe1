using UnityEngine;
using Xunit;
using static Scenes;
using static PlayerScene;

// The player's character as a level holds it (Actor, behaviour, state manager, PlayerInput and
// Player on a body that stands on a floor, with its hurtbox and floor check), driven by the frame
// loop and by the Rewired actions. Each test follows one of the character states from the hit or
// status that starts it to the return to the normal state.
public class CharacterStatesTests : EngineTest
{
    ActorCharacterStateManager manager;
    Actor actor;
    ActorCharacterBehaviour behaviour;

    void BuildLevel()
    {
        Controllers();

        Floor();

        GameObject body = Character(new Vector3(0f, 0.5f, 0f), runSpeed: 6f).gameObject;
        actor = body.GetComponent<Actor>();
        behaviour = body.GetComponent<ActorCharacterBehaviour>();
        manager = body.GetComponent<ActorCharacterStateManager>();

        Engine.Run(10);
        Assert.Same(manager.state_normal, manager.currentState);
    }

    // A plain hit, as a Hitbox passes it on: damage and hitstun frames, no knockback.
    void Hit(int hitStun, float knockback = 0f, float angle = 0f)
    {
        actor.TakeDamage(10f, hitStun, 0f, 0f, knockback, angle, null, Global.DamageType.normal, new AttackProperties());
    }

    // Runs frames until the manager is in the given state; returns how many it took.
    int RunUntil(IActorCharacterState state, int maxFrames)
    {
        for (int i = 1; i <= maxFrames; i++)
        {
            Engine.Step();
            if (manager.currentState == state)
            {
                return i;
            }
        }
        Assert.Fail("the character did not reach " + state.GetType().Name + " in " + maxFrames + " frames; it is in " + manager.currentState.GetType().Name);
        return -1;
    }

    [Fact]
    public void HoldingRightRunsTheCharacterInTheNormalState()
    {
        BuildLevel();
        float x = behaviour.transform.position.x;

        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(20);

        Assert.Same(manager.state_normal, manager.currentState);
        Assert.True(behaviour.transform.position.x > x + 0.5f);
        Assert.True(behaviour.facingRight);
    }

    [Fact]
    public void AHitPutsTheCharacterInHitStunAndItReturnsToNormal()
    {
        BuildLevel();

        Hit(20);
        Engine.Step();
        Assert.Same(manager.state_hitStun, manager.currentState);
        Assert.Equal(90f, actor.HP);

        // While hit, the stick does not move the character.
        float x = behaviour.transform.position.x;
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(10);
        Assert.Same(manager.state_hitStun, manager.currentState);
        Assert.Equal(x, behaviour.transform.position.x, 3);

        int frames = RunUntil(manager.state_normal, 30);
        Assert.True(frames <= 12, "hit stun of 20 frames lasted " + (10 + frames));

        // Back to normal, the held stick runs it again.
        Engine.Run(10);
        Assert.True(behaviour.transform.position.x > x + 0.2f);
    }

    [Fact]
    public void AKnockbackTumblesTheCharacterGroundsItAndItStandsUp()
    {
        BuildLevel();

        Hit(30, 6f, 90f);
        Engine.Step();
        Assert.Same(manager.state_tumble, manager.currentState);

        Engine.Run(5);
        Assert.True(behaviour.transform.position.y > 0.6f, "the knockback did not lift the character");
        Assert.Same(manager.state_tumble, manager.currentState);

        RunUntil(manager.state_grounded, 180);
        Assert.True(behaviour.transform.position.y < 0.6f);
        Assert.True(actor.hitStun > 0);

        int frames = RunUntil(manager.state_normal, 60);
        Assert.True(frames >= 20, "stood up after " + frames + " frames, before its hit stun was over");
        Assert.Equal(0, actor.hitStun);
    }

    [Fact]
    public void AKnockbackWithoutHitStunLandsTheCharacterOnItsFeet()
    {
        BuildLevel();

        actor.TakeDamage(10f, 0, 0f, 0f, 6f, 90f, null, Global.DamageType.normal, new AttackProperties());
        Engine.Step();
        Assert.Same(manager.state_tumble, manager.currentState);

        RunUntil(manager.state_normal, 180);
        Assert.True(behaviour.transform.position.y < 0.6f);
    }

    [Fact]
    public void AStunHoldsTheCharacterUntilItsTimeIsOver()
    {
        BuildLevel();

        actor.Status_ApplyStun(1f);
        Engine.Step();
        Assert.Same(manager.state_stunned, manager.currentState);

        // Block pressed while stunned does not guard.
        Pad.Press("Block");
        Engine.Run(10);
        Assert.False(behaviour.isBlocking);
        Pad.Release("Block");

        int frames = RunUntil(manager.state_normal, 120);
        Assert.InRange(frames + 11, 55, 70);
        Assert.False(actor.status_stunned);
    }

    [Fact]
    public void AShockJoltsTheCharacterAndEachJoltEndsAfterItsTime()
    {
        BuildLevel();
        UnityEngine.Random.InitState(7);

        actor.Status_ApplyShock();
        // The first jolt comes after 2 to 4 seconds.
        RunUntil(manager.state_shockStunned, 300);
        Assert.True(actor.status_shockStunned);

        // Each jolt lasts Global.status_shock_stunTime (half a second).
        int frames = RunUntil(manager.state_normal, 60);
        Assert.InRange(frames, 25, 35);
        Assert.False(actor.status_shockStunned);
    }

    [Fact]
    public void ARootHoldsTheCharacterInPlaceUntilItsTimeIsOver()
    {
        BuildLevel();

        actor.Status_ApplyRooted(1f);
        Engine.Step();
        Engine.Step();
        Assert.Same(manager.state_rooted, manager.currentState);

        // Rooted, the character does not run but can still guard.
        float x = behaviour.transform.position.x;
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(20);
        Assert.Equal(x, behaviour.transform.position.x, 3);
        Pad.SetAxis("Horizontal", 0f);
        Pad.Press("Block");
        Engine.Run(3);
        Assert.True(behaviour.isBlocking);
        Pad.Release("Block");

        RunUntil(manager.state_normal, 60);
        Assert.False(actor.status_rooted);

        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(20);
        Assert.True(behaviour.transform.position.x > x + 0.5f);
    }
}
