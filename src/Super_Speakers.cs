/*
 * Places a speakers actor on the ground where the super was triggered and fires periodic damaging
 * sound bursts from it for activeDuration. Activate only flags inSuper and starts a coroutine.
 * Three end-of-frame waits later, Summon spawns the speaker, fixes its position and burst
 * interval, and sets active. From then on PostConstantPassive does the work: it pins the speaker
 * in place, spawns bursts on schedule, and after activeDuration calls Deactivate, which deals
 * 10000 final damage to the speaker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Super_Speakers : MonoBehaviour, IDogSuper
{
    public GameObject[] activationAnim;
    public Actor speakers;
    public GameObject soundBurst;
    public GameObject speaker_attack;

    public float activeDuration = 15;
    /// <summary>
    /// A float divisor: activeDuration / bursts gives the interval. A value of 0 makes the interval
    /// infinite, so no burst ever fires.
    /// </summary>
    public float bursts = 5;
    public float burstDamage = 20;
    public float burstHeight = 2.5f;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private bool active = false;
    private DogPassiveHandler dph;
    private float timeCounter;
    private float burstTime;
    private float burstTimeCounter;
    private bool activeEffect = true;
    private Vector3 activationPoint;

    private Actor speakerTracker;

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

        timeCounter = 0;

        StartCoroutine(Summon());
    }

    IEnumerator Summon()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        speakerTracker = Instantiate(speakers);
        // Keeps the actor's x and z but drops y to 0. The speaker is snapped back to this point on
        // every tick.
        activationPoint = new Vector3(transform.position.x, 0, transform.position.z);
        speakerTracker.transform.position = activationPoint;
        speakerTracker.gameObject.SetActive(true);

        // With the defaults the interval is 15 / 5 = 3 seconds. The half-interval head start puts
        // bursts at 1.5, 4.5, 7.5, 10.5 and 13.5, which is five bursts inside the 15 seconds.
        burstTime = activeDuration / bursts;
        burstTimeCounter = burstTime / 2;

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

        // Relies on Summon having run first. On a first use before that, speakerTracker is still
        // null.
        speakerTracker.TakeFinalDamage(10000, true, null);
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
        // Nothing advances until Summon sets active, so the activeDuration timer starts at the
        // spawn, not at Activate.
        if(active)
        {
            burstTimeCounter += deltaTime;
            speakerTracker.transform.position = activationPoint;

            if (burstTimeCounter >= burstTime)
            {
                // Reset to zero rather than reduced by burstTime, so any overshoot past the
                // interval is dropped.
                burstTimeCounter = 0;
                GameObject soundBurstInst = Instantiate(soundBurst);
                soundBurstInst.transform.position = speakerTracker.transform.position + Vector3.up * burstHeight;

                // The burst prefab must have a Hitbox among its children. That hitbox gets
                // burstDamage, the actor as signature and the actor's faction before the burst is
                // shown.
                Hitbox h = soundBurstInst.GetComponentInChildren<Hitbox>();
                h.damage = burstDamage;
                h.signature = actor;
                h.faction = actor.faction;

                GameObject n = Instantiate(speaker_attack);
                // The attack visual is parented to the speaker's mesh transform with zero local
                // position and rotation, so it moves with the model.
                n.transform.SetParent(speakerTracker.GetComponent<Animation3DHandler>().meshFilter.transform);
                n.transform.localPosition = Vector3.zero;
                n.transform.localEulerAngles = Vector3.zero;
                n.SetActive(true);

                // Activated last so the hitbox is fully configured before it becomes live.
                soundBurstInst.SetActive(true);
            }

            timeCounter += deltaTime;
            if (timeCounter > activeDuration)
            {
                Deactivate();
            }
        }
    }

    public void ConstantFixedPassive()
    {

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
