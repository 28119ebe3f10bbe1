/*
 * Summons a beam for the actor. Activate grants invulnerability and starts a coroutine. After
 * three end-of-frame waits, the coroutine instantiates the K9Beam prefab on the ground line at the
 * actor's x and sets the faction of the Hitbox that prefab references. active turns true only once
 * the beam exists. PostConstantPassive adds up time from Activate and calls Deactivate after
 * invulnerabilityDuration, which clears the invulnerable and inSuper flags. The beam object itself
 * is not kept or removed here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Super_K9 : MonoBehaviour, IDogSuper
{
    public float invulnerabilityDuration = 0.5f;
    public GameObject[] activationAnim;
    public GameObject K9Beam;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private bool active = false;
    private DogPassiveHandler dph;
    private float timeCounter;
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

        // The coroutine runs on this component, so no beam appears if this object is deactivated
        // or destroyed within the three frames.
        StartCoroutine(Summon());
    }

    IEnumerator Summon()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        GameObject o = Instantiate(K9Beam);
        // The prefab must carry a MonoBehaviourReference whose referenceTo is a Hitbox. Otherwise
        // the as cast yields null and the next line throws.
        Hitbox hB = o.GetComponent<MonoBehaviourReference>().referenceTo as Hitbox;
        hB.faction = actor.faction;

        // y and z are forced to 0, so only the actor's x carries over.
        o.transform.position = new Vector3(transform.position.x, 0, 0);
        o.SetActive(true);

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
        // With the default 0.5, the super ends on the first tick where the summed deltaTime
        // exceeds 0.5.
        if (timeCounter > invulnerabilityDuration)
        {
            Deactivate();
        }
    }

    public void ConstantFixedPassive()
    {
        // The default 0.5 gives a limit of -1. From the first step, deactivateFrames falls by one
        // per call, and activeEffect flips whenever it matches a Global.deathFrameEffect entry.
        if (timeCounter > invulnerabilityDuration-1.5f)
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
