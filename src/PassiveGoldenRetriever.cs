/*
 * Shortens the actor's health and stamina regeneration intervals while the character stands still.
 * Construct derives the shorter intervals once from the global ones. ConstantPassive adds
 * Time.deltaTime on each call to count continuous standing time and, at the threshold, switches
 * the actor to those intervals one time. Moving either way, or a call where activable_frame is
 * false, resets the count and restores the global intervals.
 */
using UnityEngine;

public class PassiveGoldenRetriever : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    public float timeToRegenWhileStanding;
    /// <summary>
    /// Fractional speed-up: both intervals are divided by 1 plus this value.
    /// </summary>
    public float extraRegenSpeed;
    float timeCounterStanding;

    float HpRegenTime;
    float SpRegenTime;
    /// <summary>
    /// Makes the switch happen once per standing spell instead of on every call past the threshold.
    /// </summary>
    bool startRegen;

    bool active;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // For example, a global interval of 3 with extraRegenSpeed 0.5 gives 3 / 1.5 = 2; these
        // read the inspector values at construction time.
        HpRegenTime = Global.actor_HP_regenTime / (1 + extraRegenSpeed);
        SpRegenTime = Global.actor_STA_regenTime / (1 + extraRegenSpeed);
    }

    public void OneTimePassive()
    {
        
    }

    public void ConditionalPassive()
    {
        
    }

    public void ConstantPassive()
    {
        if (!characterBehaviour.movingLeft && !characterBehaviour.movingRight && actor.activable_frame)
        {
            timeCounterStanding += Time.deltaTime;
            if (timeCounterStanding >= timeToRegenWhileStanding && !startRegen)
            {
                // Clamps a counter already above the shorter interval down to it, e.g. 2.5 becomes
                // 2, before that interval takes effect.
                if (actor.HPRTimeCounter > HpRegenTime)
                    actor.HPRTimeCounter = HpRegenTime;

                actor.HealthRegenTime = HpRegenTime;

                if (actor.STARTimeCounter > SpRegenTime)
                    actor.STARTimeCounter = SpRegenTime;

                actor.StaminaRegenTime = SpRegenTime;

                startRegen = true;
            }
        }
        else
        {
            // Runs on every call while moving, so the global intervals are rewritten each time and
            // standing time must restart from 0.
            timeCounterStanding = 0;
            actor.HealthRegenTime = Global.actor_HP_regenTime;
            actor.StaminaRegenTime = Global.actor_STA_regenTime;
            startRegen = false;
        }
    }

    public void PostConstantPassive(float deltaTime)
    {
        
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

    public void AtBuild(TowerDefTowerDatabase.Towers towerId)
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

    public bool IsActive()
    {
        return active;
    }

    public void ClearPassive()
    {
        
    }
}
