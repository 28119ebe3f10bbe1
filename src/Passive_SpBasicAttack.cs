/*
 * Lowers the stamina cost of each basic attack by SpIncreasePerAttack and marks itself active for
 * half a second afterward. ModifyBasicAttack arms the timer, and PostConstantPassive counts it
 * down.
 */
using UnityEngine;

public class Passive_SpBasicAttack : MonoBehaviour, IDogPassive
{
    public float SpIncreasePerAttack;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    /// <summary>
    /// Time, in the same units as deltaTime, that active stays true after a basic attack.
    /// </summary>
    private float deactivateTime = 0.5f;
    private bool active;
    private float deactivateTimeCounter;

    private void OnEnable()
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
    }

    public void PostConstantPassive(float deltaTime)
    {
        // Each basic attack restarts the full 0.5 seconds, so attacks closer together than that
        // keep active true without a break.
        if (deactivateTimeCounter > 0)
        {
            deactivateTimeCounter -= deltaTime;
            if (deactivateTimeCounter <= 0)
            {
                active = false;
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
        // Subtracts with no floor: a cost of 10 with SpIncreasePerAttack 15 becomes -5. How a
        // negative cost is treated depends on whatever consumes the attack.
        attack.staminaCost -= SpIncreasePerAttack;

        active = true;
        deactivateTimeCounter = deactivateTime;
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
