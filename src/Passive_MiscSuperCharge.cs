/*
 * Raises the actor's SuperRegenPer2 by a fixed amount once; every other passive hook is empty.
 * Construct must run before OneTimePassive, which reads the stored actor.
 */
using UnityEngine;

public class Passive_MiscSuperCharge : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Amount added to the actor's SuperRegenPer2 by OneTimePassive; a negative value lowers it.
    /// </summary>
    public float SuperRegenPer2Additional;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;

    private bool active;

    /// <summary>
    /// Looks up the DogPassiveHandler on this object or a parent each time the component is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
    }

    /// <summary>
    /// Adds rather than sets, so each call stacks another SuperRegenPer2Additional onto the actor.
    /// Two calls with 0.5 raise the value by 1.
    /// </summary>
    public void OneTimePassive()
    {
        actor.SuperRegenPer2 += SuperRegenPer2Additional;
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

    /// <summary>
    /// Nothing in this class sets active, so it stays at its default of false.
    /// </summary>
    public bool IsActive()
    {
        return active;
    }

    public void ClearPassive()
    {
    }
}
