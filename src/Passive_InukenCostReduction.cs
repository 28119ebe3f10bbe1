/*
 * Lowers the first skill's stamina cost by a fixed amount in two places. Construct subtracts it
 * from the behaviour's special1ExtraCost and refreshes the player UI, and PreModifySkill_1
 * subtracts it from each first-skill attack's staminaCost as the attack is prepared. All other
 * hooks are empty, and IsActive returns the active flag, which this class never sets.
 */
using UnityEngine;

public class Passive_InukenCostReduction : MonoBehaviour, IDogPassive
{
    public float costReduction;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private bool active;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
        // Applied once per Construct call, so constructing twice lowers the extra cost twice. For
        // example, a reduction of 5 applied twice lowers it by 10.
        characterBehaviour.special1ExtraCost -= costReduction;
        // Called after the subtraction so the UI setup sees the new special1ExtraCost.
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
        // This is separate from the special1ExtraCost change in Construct. There is no lower bound
        // here, so a reduction larger than the cost makes staminaCost negative.
        attack.staminaCost -= costReduction;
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
