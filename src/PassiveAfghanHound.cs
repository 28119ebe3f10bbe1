/*
 * Sets the character's row-shift stamina cost to a configured value through the IDogPassive hooks.
 * Construct stores the actor and character behaviour, and OneTimePassive writes the cost through
 * that behaviour, so Construct has to run first. Every other hook is empty, and IsActive returns a
 * flag this class leaves false.
 */
using UnityEngine;

public class PassiveAfghanHound : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    /// <summary>
    /// Inspector value written onto the character; the default of 3 applies unless it is
    /// overridden.
    /// </summary>
    public int rowShiftStaminaCost = 3;

    bool active;

    void OnEnable()
    {
        // Looks on this object and its ancestors when enabled; dph stays null if no
        // DogPassiveHandler is found.
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
    }

    public void OneTimePassive()
    {
        // Assignment, not addition: whatever cost the behaviour had, e.g. 5, becomes exactly
        // rowShiftStaminaCost, e.g. 3.
        characterBehaviour.rowShiftStaminaCost = rowShiftStaminaCost;
    }

    public void ConditionalPassive()
    {
    }

    public void ConstantPassive()
    {
    }

    public void ConstantFixedPassive()
    {
        
    }

    public void ConstantLatePassive()
    {
        
    }

    public void PostConstantPassive(float deltaTime)
    {
        
    }

    public void PostConstantFixedPassive()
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
