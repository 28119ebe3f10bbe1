/*
 * Implements a summon super. Activate makes the actor invulnerable and starts a coroutine. After
 * three end-of-frame waits, the coroutine spawns a copy of the blackHole prefab on the ground line
 * below the actor and gives its hitboxes the actor's faction. active turns true only when that
 * spawn happens, so IsActive reports false during those frames. PostConstantPassive adds elapsed
 * time and ends the super after invulnerabilityDuration, clearing the invulnerable and inSuper
 * flags. The spawned hole is not tracked after creation, and Deactivate does not touch it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Super_BlackHole : MonoBehaviour, IDogSuper
{
    public float invulnerabilityDuration = 0.5f;
    public GameObject[] activationAnim;
    public Blackhole blackHole;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private bool active = false;
    private DogPassiveHandler dph;
    private float timeCounter;
    /// <summary>
    /// Frame countdown reset to 90 on Activate and matched against Global.deathFrameEffect in
    /// ConstantFixedPassive.
    /// </summary>
    private int deactivateFrames = 90;
    private bool activeEffect = true;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        if (actor.player != null)
        {
            characterBehaviour.activateSuper = activationAnim[actor.player.playerInput.playerId];
            return;
        }

        characterBehaviour.activateSuper = activationAnim[0];
    }

    public void Activate()
    {
        actor.inSuper = true;
        actor.invulnerable = true;

        timeCounter = 0;
        deactivateFrames = 90;

        // The coroutine runs on this component, so the spawn never happens if this object is
        // deactivated or destroyed before the three frames pass.
        StartCoroutine(Summon());
    }

    IEnumerator Summon()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Blackhole bh = Instantiate(blackHole);

        Hitbox hitbox1 = bh.hitbox1;
        Hitbox hitbox2 = bh.hitbox2;

        // Both hitboxes are optional. Each one that is present takes the actor's faction, so the
        // hole sides with its summoner.
        if (hitbox1 != null)
        {
            hitbox1.faction = actor.faction;
        }
        if(hitbox2 != null)
        {
            hitbox2.faction = actor.faction;
        }

        // Only x follows the actor. y and z are pinned to 0.
        bh.transform.position = new Vector3(transform.position.x, 0, 0);
        bh.gameObject.SetActive(true);

        active = true;
    }

    public bool IsActive()
    {
        return active;
    }

    public void Deactivate()
    {
        active = false;
        actor.inSuper = false;
        actor.invulnerable = false;
        // Zeroed here even though Activate never raised it.
        actor.damage_unflinchingThreshold = 0;
    }

    public void OneTimePassive()
    {

    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {

    }

    public void PostConstantPassive(float deltaTime)
    {
        timeCounter += deltaTime;
        // timeCounter is reset in Activate, not when Summon spawns the hole. With the default 0.5,
        // the super ends on the first tick where the summed deltaTime exceeds 0.5.
        if (timeCounter > invulnerabilityDuration)
        {
            Deactivate();
        }
    }

    public void ConstantFixedPassive()
    {
        // With the default 0.5 the limit is -1, so this holds from the first step and the
        // countdown starts at once.
        if (timeCounter > invulnerabilityDuration - 1.5f)
        {
            deactivateFrames--;
            for (int i = 0; i < Global.deathFrameEffect.Length; i++)
            {
                if (deactivateFrames == Global.deathFrameEffect[i])
                {
                    activeEffect = !activeEffect;
                    return;
                }
            }
        }
    }

    public void PostConstantFixedPassive()
    {

    }

    public void ConstantLatePassive()
    {

    }

    public void PostConstantLatePassive()
    {

    }

    public void EnterRow()
    {

    }

    public void ExitRow()
    {

    }

    public void AtHP5()
    {

    }

    public void AtSP1()
    {

    }

    public void AtTakeDamage(float dmg, AttackProperties attackProperties)
    {

    }

    public void PreModifySkill_1(Attack attack)
    {

    }

    public void PreModifySkill_2(Attack attack)
    {

    }

    public void PreModifySkill_3(Attack attack)
    {

    }

    public void PreModifySkill_4(Attack attack)
    {

    }

    public void PreModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifySkill_1(Attack attack)
    {
        
    }

    public void ModifySkill_2(Attack attack)
    {

    }

    public void ModifySkill_3(Attack attack)
    {

    }

    public void ModifySkill_4(Attack attack)
    {

    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {

    }

    public void ModifyBlock()
    {

    }

    public void ModifyThrow()
    {

    }
}
