/*
 * Sets the counter stance's damage multiplier to a configured value when ModifySkill_4Stance
 * receives the Counter. Construct stores the actor and character behaviour and OnEnable looks up a
 * DogPassiveHandler, though neither is read here. Every other hook is empty, and IsActive returns
 * a flag this class leaves false.
 */
using UnityEngine;

public class Passive_CounterAtkMultiplier : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    /// <summary>
    /// Absolute multiplier written onto the counter, e.g. 1.5 makes it 1.5 whatever it was before.
    /// </summary>
    public float newCounterAttackMultiplier;

    bool active;

    void OnEnable()
    {
        // Searches this object and its ancestors; dph is null if no DogPassiveHandler is found.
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

    }

    public void ModifySkill_4Stance(Counter counter)
    {
        // Overwrites rather than scales; if anything else also writes damageMultiplier on the same
        // counter, the later write wins.
        counter.damageMultiplier = newCounterAttackMultiplier;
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
