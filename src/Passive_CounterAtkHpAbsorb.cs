/*
 * Adds fixed life and stamina absorb amounts to the fourth skill's attack each time ModifySkill_4
 * receives it. Construct only stores the actor and character behaviour, and OnEnable looks up a
 * DogPassiveHandler. Every other hook is empty, and IsActive returns a flag this class leaves
 * false.
 */
using UnityEngine;

public class Passive_CounterAtkHpAbsorb : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    /// <summary>
    /// Both amounts are added onto the attack's own values, not assigned.
    /// </summary>
    public float onCounterLifeAbsorb;
    public float onCounterStaminaAbsorb;

    bool active;

    void OnEnable()
    {
        // Searches this object and its ancestors; dph is null if neither has a DogPassiveHandler.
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
        // Sums with what the attack already carries, e.g. a life absorb of 0.1 plus 0.2 gives 0.3,
        // and any other additions to the same attack combine the same way.
        attack.lifeAbsorb += onCounterLifeAbsorb;
        attack.staminaAbsorb += onCounterStaminaAbsorb;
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
