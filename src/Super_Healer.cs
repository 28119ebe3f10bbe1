/*
 * Heals and protects the actor for a short window. Activate clears all status effects, sets
 * invulnerability, spawns a healBox hitbox whose damage field carries a share of the actor's
 * MaxHP, and shows the looping effect. A coroutine waits for three end-of-frame points, then
 * places pooled heal and visual effects wherever the actor is at that moment. PostConstantPassive
 * ends the super once invulnerabilityDuration is passed, and ConstantFixedPassive blinks the
 * looping sprite during the last 1.5 seconds. Deactivate drops invulnerability and hides the
 * looping effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Super_Healer : MonoBehaviour, IDogSuper
{
    /// <summary>
    /// A multiplier on MaxHP, not a whole-number percent. With MaxHP 200, a value of 0.25 gives the
    /// hitbox 50, while 25 would give 5000.
    /// </summary>
    public float percentToHeal;
    public float invulnerabilityDuration;
    public GameObject[] activationAnim;
    public GameObject effectDuringSuper;
    public GameObject healEffect;
    public Hitbox healBox;
    public GameObject visualEffect;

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
        // active is set immediately, so IsActive is true before the delayed effects appear.
        active = true;
        actor.inSuper = true;
        actor.invulnerable = true;
        actor.ClearAllStatus();

        timeCounter = 0;
        deactivateFrames = 90;

        // A fresh hitbox is instantiated at the actor on every activation. Its amount is fixed at
        // spawn, so later changes to MaxHP do not alter it.
        Hitbox hb = Instantiate(healBox);
        hb.faction = actor.faction;
        hb.damage = actor.MaxHP * percentToHeal;
        hb.transform.position = transform.position;
        hb.gameObject.SetActive(true);

        if (effectDuringSuper != null)
        {
            // The renderer is re-enabled so the effect starts visible, even if the previous blink
            // left it off.
            effectDuringSuper.GetComponent<SpriteRenderer>().enabled = true;
            effectDuringSuper.SetActive(true);
        }

        StartCoroutine(VisualPostFrames());
    }

    IEnumerator VisualPostFrames()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Both effects are optional and come from EffectsPool. They are placed where the actor
        // stands three frames after Activate, not where it stood when Activate ran.
        if (healEffect != null)
        {
            GameObject go = EffectsPool.instance.GetEffect(healEffect);
            go.transform.position = transform.position;
            go.SetActive(true);
        }

        if (visualEffect != null)
        {
            GameObject go = EffectsPool.instance.GetEffect(visualEffect);
            go.transform.position = transform.position;
            go.SetActive(true);
        }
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

        if (effectDuringSuper != null)
        {
            effectDuringSuper.SetActive(false);
        }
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
        if (timeCounter > invulnerabilityDuration)
        {
            Deactivate();
        }
    }

    public void ConstantFixedPassive()
    {
        // Blinks over the final 1.5 seconds. With invulnerabilityDuration 3, blinking starts at
        // timeCounter 1.5; with any value of 1.5 or less, it starts immediately.
        if (timeCounter > invulnerabilityDuration - 1.5f)
        {
            deactivateFrames--;
            for (int i = 0; i < Global.deathFrameEffect.Length; i++)
            {
                // Each match with a Global.deathFrameEffect entry flips the sprite once. The
                // return keeps it to one flip per step.
                if (deactivateFrames == Global.deathFrameEffect[i])
                {
                    if (effectDuringSuper != null)
                        effectDuringSuper.GetComponent<SpriteRenderer>().enabled = !activeEffect;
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
