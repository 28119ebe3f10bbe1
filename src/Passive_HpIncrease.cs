/*
 * Raises the actor's maximum HP by a fixed amount once and refills HP to the new maximum. On each
 * post-update tick it then reports itself active while current HP is still above the pre-bonus
 * maximum, meaning only the bonus portion has been lost.
 */
using UnityEngine;

public class Passive_HpIncrease : MonoBehaviour, IDogPassive
{
    public float HpIncrease;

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
    }

    public void OneTimePassive()
    {
        // Each call adds the increase again, so calling OneTimePassive twice raises MaxHP by twice
        // HpIncrease.
        actor.MaxHP += HpIncrease;
        // Sets HP to the full new maximum instead of adding only the increase, so damage already
        // taken is healed as well.
        actor.HP = actor.MaxHP;
    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {

    }

    public void PostConstantPassive(float deltaTime)
    {
        // Active while HP lies within the top HpIncrease of the bar. For example, a base of 100
        // with an increase of 20 gives a MaxHP of 120, so HP 110 is active and HP 100 is not.
        if (actor.HP > actor.MaxHP - HpIncrease)
        {
            active = true;
        }
        else
        {
            active = false;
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
