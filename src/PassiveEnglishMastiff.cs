/*
 * Makes the third skill cost extra stamina and gives its attack a stamina-per-hit value. Construct
 * stores the actor and character behaviour, records the extra cost on the behaviour and then calls
 * SetupPlayerUI. ModifySkill_3 applies both values to each attack it is given. All other hooks are
 * empty, and IsActive returns a flag this class leaves false.
 */
using UnityEngine;

public class PassiveEnglishMastiff : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    public float staminaPerHit;
    public float staminaCostIncrease;

    bool active;

    void OnEnable()
    {
        // dph comes from this object or an ancestor, or is null if none has a DogPassiveHandler.
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // Stored before SetupPlayerUI runs, so any setup that reads special3ExtraCost sees the new
        // value.
        characterBehaviour.special3ExtraCost = staminaCostIncrease;
        characterBehaviour.SetupPlayerUI();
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
        // Adds to the attack's existing cost: a cost of 10 with an increase of 5 becomes 15.
        attack.staminaCost += staminaCostIncrease;
        // Assigned rather than added, so this replaces any per-hit stamina the attack carried.
        attack.staminaPerHit = staminaPerHit;
    }

    public void ModifySkill_4(Attack attack)
    {
        
    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void PostModifySkill_4Stance(Counter counter)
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
