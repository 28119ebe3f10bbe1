/*
 * Grants a timed damage buff after skill 1 and applies it to every attack while it lasts.
 * ModifySkill_1 records the attack and arms the buff unless a cooldown is running or the stacks
 * are full. ConstantPassive turns the armed buff into a stack once the stored attack is null and
 * the actor is grounded on an activable frame, then counts the stack's duration down. When the
 * duration ends, all stacks drop to zero at once and a cooldown of postBuffTime starts; during the
 * cooldown skill 1 cannot arm a new buff.
 */
using UnityEngine;

public class Passive_InukenPostDmgIncrease : MonoBehaviour, IDogPassive
{
    public float damageIncrease = 0.05f;
    public float buffDuration = 10f;
    /// <summary>
    /// Compared against the integer currentStacks; with the default of 1, a single stack is the
    /// most.
    /// </summary>
    public float maxStacks = 1f;
    public float postBuffTime = 5f;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    Attack inuken;
    /// <summary>
    /// Set by ModifySkill_1 and consumed when ConstantPassive grants the stack.
    /// </summary>
    bool buffReady;

    int currentStacks;
    float buffTimeCounter;
    float postBuffTimeCounter;

    bool active;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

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
        if (inuken == null && buffReady && !actor.state_aerial && actor.activable_frame && postBuffTimeCounter <= 0f && currentStacks < maxStacks)
        {
            // Each new stack resets the duration to the full buffDuration, so all stacks share one
            // timer.
            currentStacks += 1;
            buffTimeCounter = buffDuration;
            buffReady = false;

            Debug.Log("Pomeranian stacks: " + currentStacks);
        }

        if(postBuffTimeCounter > 0f)
        {
            postBuffTimeCounter -= Time.deltaTime;
        }

        // Expiry wipes all stacks, not just one, and starts the cooldown. With buffDuration 10 and
        // postBuffTime 5, a stack earned at time 0 ends at 10, and skill 1 can arm again from 15.
        if (currentStacks > 0)
        {
            buffTimeCounter -= Time.deltaTime;

            if(buffTimeCounter <= 0f)
            {
                postBuffTimeCounter = postBuffTime;

                currentStacks = 0;

                Debug.Log("Pomeranian stacks: " + currentStacks);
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
        // The cast that earns a stack gets only the bonus from stacks already held, since the new
        // stack is granted later in ConstantPassive.
        inuken = attack;

        if(postBuffTimeCounter <= 0f && currentStacks < maxStacks)
        {
            buffReady = true;
        }

        if (currentStacks > 0)
        {
            // The bonus grows linearly with stacks: damageIncrease 0.05 with 2 stacks passes 0.1.
            attack.SetAdditionalAttackPower(damageIncrease * currentStacks);
        }
    }

    public void ModifySkill_2(Attack attack)
    {
        if (currentStacks > 0)
        {
            attack.SetAdditionalAttackPower(damageIncrease * currentStacks);
        }
    }

    public void ModifySkill_3(Attack attack)
    {
        if (currentStacks > 0)
        {
            attack.SetAdditionalAttackPower(damageIncrease * currentStacks);
        }
    }

    public void ModifySkill_4(Attack attack)
    {
        if (currentStacks > 0)
        {
            attack.SetAdditionalAttackPower(damageIncrease * currentStacks);
        }
    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {
        if (currentStacks > 0)
        {
            attack.SetAdditionalAttackPower(damageIncrease * currentStacks);
        }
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
