/*
 * Grants a timed boost while active. Activate saves the actor's HP5 and STA1 and multiplies both
 * by extraRegeneration, adds to the basic-attack and movement speed multipliers, adds
 * additionalResistances to five resistance and five avoid values, and shows effectDuringSuper.
 * Deactivate restores the saved regeneration and subtracts the rest. PostConstantPassive
 * accumulates time and calls Deactivate after duration, while ConstantFixedPassive blinks the
 * effect's sprite during the last 1.5 seconds.
 */
using UnityEngine;

public class Super_AllRounded : MonoBehaviour, IDogSuper
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;

    public float extraBasicAttackSpeed;
    public float extraMovementSpeed;
    /// <summary>
    /// A multiplier, not an addition: 1.5 turns HP5 10 into 15, and 1 leaves regeneration
    /// unchanged.
    /// </summary>
    public float extraRegeneration;
    public float additionalResistances;

    bool active;

    DogPassiveHandler dph;

    public float duration;
    float timeCounter;

    float originalHealthRegen;
    float originalStaminaRegen;

    public GameObject activationAnim;

    public GameObject effectDuringSuper;
    /// <summary>
    /// Fixed steps left in the closing blink. Reset to 90 on each Activate and compared against
    /// Global.deathFrameEffect.
    /// </summary>
    int deactivateFrames = 90;
    bool activeEffect = true;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }
    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
    }

    public void Activate()
    {
        active = true;

        actor.inSuper = true;

        // Saved before multiplying so Deactivate can put back the exact earlier values; any change
        // made to HP5 or STA1 while the super runs is overwritten then.
        originalHealthRegen = actor.HP5;
        originalStaminaRegen = actor.STA1;

        actor.HP5 *= extraRegeneration;
        actor.STA1 *= extraRegeneration;

        // Restarts the elapsed time that PostConstantPassive adds to and ConstantFixedPassive
        // reads.
        timeCounter = 0;

        deactivateFrames = 90;

        // Speed bonuses are added rather than multiplied, so Deactivate removes exactly the same
        // amounts even if other effects changed the multipliers meanwhile.
        characterBehaviour.additionalBasicAttackSpeedMultiplier += extraBasicAttackSpeed;
        characterBehaviour.additinalMovementSpeedMultiplier += extraMovementSpeed;

        if (effectDuringSuper != null)
            effectDuringSuper.GetComponent<SpriteRenderer>().enabled = true;

        actor.resistance_electric += additionalResistances;
        actor.resistance_fire += additionalResistances;
        actor.resistance_ice += additionalResistances;
        actor.resistance_poison += additionalResistances;
        actor.resistance_water += additionalResistances;

        actor.avoid_electric += additionalResistances;
        actor.avoid_fire += additionalResistances;
        actor.avoid_ice += additionalResistances;
        actor.avoid_poison += additionalResistances;
        actor.avoid_water += additionalResistances;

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

        // Restores the values saved in Activate instead of dividing by extraRegeneration, so a
        // multiplier of 0 still restores correctly.
        actor.HP5 = originalHealthRegen;
        actor.STA1 = originalStaminaRegen;

        characterBehaviour.additionalBasicAttackSpeedMultiplier -= extraBasicAttackSpeed;
        characterBehaviour.additinalMovementSpeedMultiplier -= extraMovementSpeed;

        actor.resistance_electric -= additionalResistances;
        actor.resistance_fire -= additionalResistances;
        actor.resistance_ice -= additionalResistances;
        actor.resistance_poison -= additionalResistances;
        actor.resistance_water -= additionalResistances;

        actor.avoid_electric -= additionalResistances;
        actor.avoid_fire -= additionalResistances;
        actor.avoid_ice -= additionalResistances;
        actor.avoid_poison -= additionalResistances;
        actor.avoid_water -= additionalResistances;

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

    /// <summary>
    /// Calls Deactivate once duration has passed. DogPassiveHandler calls this only while
    /// IsActive() is true, so the bonuses are subtracted a single time.
    /// </summary>
    public void PostConstantPassive(float deltaTime)
    {
        timeCounter += deltaTime;

        if (timeCounter > duration)
        {
            Deactivate();
        }
    }

    public void ConstantFixedPassive()
    {
        // With duration 10, the window opens once timeCounter passes 8.5. timeCounter grows per
        // frame in PostConstantPassive, while deactivateFrames drops by one per fixed step from
        // then on.
        if (timeCounter > (duration - 1.5f))
        {
            deactivateFrames--;

            for (int i = 0; i < Global.deathFrameEffect.Length; i++)
            {
                // Each time the countdown hits a listed frame number, the SpriteRenderer flips on
                // or off, producing the blink; at most one flip happens per step.
                if (deactivateFrames == Global.deathFrameEffect[i])
                {
                    if (effectDuringSuper != null)
                        effectDuringSuper.GetComponent<SpriteRenderer>().enabled = !activeEffect;
                    activeEffect = !activeEffect;

                    break;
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
