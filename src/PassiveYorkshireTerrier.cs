/*
 * Grants stacking movement speed for a limited time after the stored tackle attack hits.
 * ConstantPassive, which uses Time.deltaTime per call, consumes a successful hit by clearing the
 * reference, adds a stack up to maxStacks by raising the character's additional speed multiplier,
 * and refreshes the timer. Once stacks exist, the timer counts down, and on expiry the full
 * stacked bonus is removed and the stacks reset to 0.
 */
using UnityEngine;

public class PassiveYorkshireTerrier : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;
    Attack tackle;

    public float movementIncrease = 0.1f;
    public float buffDuration = 3f;
    /// <summary>
    /// Compared against the integer stack count, so 1 allows a single stack and 2.5 would allow
    /// three.
    /// </summary>
    public float maxStacks = 1;

    /// <summary>
    /// Stack count; the speed bonus currently applied equals this times movementIncrease.
    /// </summary>
    int currentStacks;
    float buffTimeCounter;
    bool active;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    // Passive extra movement speed
    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
    }

    public void OneTimePassive()
    {
    }

    public void ConditionalPassive()
    {
    }

    public void ConstantPassive()
    {
        // If skill attack is hitting then get buffed
        if (tackle != null && tackle.hitSuccess)
        {
            // Cleared first, so a single successful hit is consumed once rather than on every
            // following call.
            tackle = null;
            if (currentStacks < maxStacks)
            {
                currentStacks++;
                characterBehaviour.additinalMovementSpeedMultiplier += movementIncrease;

                Debug.Log("Yorkshire Terrier stacks: " + currentStacks);
            }

            // Refreshed on every hit, even at the cap, so hits at maximum stacks extend the buff
            // without adding speed.
            buffTimeCounter = buffDuration;
        }

        // Debuff when buff is over
        if (currentStacks > 0)
        {
            buffTimeCounter -= Time.deltaTime;
            if(buffTimeCounter <= 0)
            {
                // Removes exactly what was added while movementIncrease is unchanged, e.g. 2
                // stacks at 0.1 takes off 0.2.
                characterBehaviour.additinalMovementSpeedMultiplier -= movementIncrease * currentStacks;

                currentStacks = 0;

                Debug.Log("Yorkshire Terrier stacks: " + currentStacks);
            }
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
