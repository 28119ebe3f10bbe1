/*
 * Restores stamina each time the actor takes damage, in proportion to the damage, with a minimum
 * of one point.
 */
using UnityEngine;

public class Passive_SpRecoverOnHit : MonoBehaviour, IDogPassive
{
    public float SpRecoverDamagePercentOnHit;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    /// <summary>
    /// Holds only the latest computed amount and is overwritten on each hit.
    /// </summary>
    private int tentativeRecovery;

    private bool active;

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
        // Mathf.RoundToInt rounds halves to even. Dmg 25 at 0.1 gives 2.5, which rounds to 2; dmg
        // 7 gives 0.7, which rounds to 1.
        tentativeRecovery = Mathf.RoundToInt(dmg * SpRecoverDamagePercentOnHit);
        // Zero or negative damage still grants 1, as does any result below 1.
        if(tentativeRecovery < 1)
        {
            tentativeRecovery = 1;
        }
        actor.AddStamina(tentativeRecovery);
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
