/*
 * Boosts turrets for a limited time. Activate passes rateOfFireIncrease as the first argument to
 * ConstructionGrid's SetExtraModifiers, spawns turret_superCharged_vfx at each tower that call
 * returns, and shows a looping effect. PostConstantPassive adds up elapsed time and calls
 * Deactivate after duration. Deactivate passes zeros to SetExtraModifiers, hides the looping
 * effect and places a pooled end effect at the actor. If there is no ConstructionGrid instance,
 * the turret steps are skipped but the timer and effects still run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Super_Supercharged : MonoBehaviour, IDogSuper
{
    public float rateOfFireIncrease = 0f;
    public float duration;
    public GameObject[] activationAnim;
    public GameObject effectDuringSuper;
    public GameObject effectOnEnd;
    public GameObject turret_superCharged_vfx;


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

        if(actor.player != null)
        {
            characterBehaviour.activateSuper = activationAnim[actor.player.playerInput.playerId];
            return;
        }

        characterBehaviour.activateSuper = activationAnim[0];
    }

    public void Activate()
    {
        active = true;
        actor.inSuper = true;

        if (ConstructionGrid.instance != null)
        {
            // Only towers in the returned list get a vfx. These vfx objects are instantiated
            // rather than pooled, and nothing here tracks them afterwards.
            List<ActorTowerBehaviour> affectedTurrets = ConstructionGrid.instance.SetExtraModifiers(rateOfFireIncrease, 0);
            for(int i = 0; i < affectedTurrets.Count; i++)
            {
                GameObject vfx_go = Instantiate(turret_superCharged_vfx);
                vfx_go.transform.position = affectedTurrets[i].transform.position;
                vfx_go.SetActive(true);
            }
        }

        timeCounter = 0;
        deactivateFrames = 90;

        // The looping effect is only activated; its SpriteRenderer is not re-enabled here.
        if (effectDuringSuper != null)
        {
            effectDuringSuper.SetActive(true);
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

        if (ConstructionGrid.instance != null)
        {
            // Passes zeros instead of undoing the specific values sent in Activate.
            ConstructionGrid.instance.SetExtraModifiers(0, 0);
        }

        if (effectDuringSuper != null)
        {
            effectDuringSuper.SetActive(false);
        }

        if (effectOnEnd != null)
        {
            GameObject go = EffectsPool.instance.GetEffect(effectOnEnd);
            go.transform.position = actor.transform.position;
            go.SetActive(true);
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
        // With a duration of 8, the super ends on the first tick where the summed deltaTime
        // exceeds 8.
        if(timeCounter > duration)
        {
            Deactivate();
        }
    }

    public void ConstantFixedPassive()
    {
        // Only the flag flips here; no renderer changes. With a duration of 8, the countdown
        // starts once timeCounter passes 6.5.
        if (timeCounter > duration - 1.5f)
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
