/*
 * Gives a timed movement speed bonus each time the actor enters a row. EnterRow restarts the timer
 * and adds movementSpeedMultiplier if the bonus is not already on. ConstantPassive counts the
 * timer down with Time.deltaTime and takes the bonus back when it runs out.
 */
using UnityEngine;

public class Passive_MiscRowChangeSpeed : MonoBehaviour, IDogPassive
{
    public float movementSpeedMultiplier;
    public float movementSpeedDuration;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active;
    /// <summary>
    /// Counts down only while above zero; the bonus is removed on the frame it reaches zero or
    /// below.
    /// </summary>
    float timeCounter;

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
        if (timeCounter > 0f)
        {
            timeCounter -= Time.deltaTime;

            if (timeCounter <= 0f)
            {
                // Removes exactly what EnterRow added, so the shared multiplier returns to its
                // earlier value.
                active = false;
                characterBehaviour.additinalMovementSpeedMultiplier -= movementSpeedMultiplier;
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
        // Entering again while boosted only extends the time: with movementSpeedDuration 2,
        // entries at 0 and 1.5 seconds keep the bonus until 3.5. The active guard keeps the bonus
        // from being added twice.
        timeCounter = movementSpeedDuration;
        if (!active)
        {
            active = true;
            characterBehaviour.additinalMovementSpeedMultiplier += movementSpeedMultiplier;
        }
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
