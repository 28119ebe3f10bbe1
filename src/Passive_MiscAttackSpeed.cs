/*
 * Permanently raises the actor's basic and special attack speed multipliers, and flags the passive
 * active for a moment after each basic attack. OneTimePassive adds the bonuses. ModifyBasicAttack
 * only sets the flag and a 0.1-second timer, and PostConstantPassive counts the timer down with
 * the delta time it receives.
 */
using UnityEngine;

public class Passive_MiscAttackSpeed : MonoBehaviour, IDogPassive
{
    public float additionalBasicAttackSpeed;
    public float additionalSpecialAttackSpeed;

    float deactivateTime = 0.1f;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active;
    float deactivateTimeCounter;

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
        // Additive: an existing multiplier of 0.1 with additionalBasicAttackSpeed 0.2 becomes 0.3.
        // Every call adds again, and nothing here takes the bonus away.
        characterBehaviour.additionalBasicAttackSpeedMultiplier += additionalBasicAttackSpeed;
        characterBehaviour.additionalSpecialAttackSpeedMultiplier += additionalSpecialAttackSpeed;
    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {

    }

    public void PostConstantPassive(float deltaTime)
    {
        // The flag clears on the first frame the counter reaches zero or below. Later frames skip
        // the block until a basic attack resets the counter.
        if (deactivateTimeCounter > 0f)
        {
            deactivateTimeCounter -= deltaTime;

            if (deactivateTimeCounter <= 0f)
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

    /// <summary>
    /// Leaves the attack unchanged. The speed already comes from the multipliers set in
    /// OneTimePassive, so this only drives IsActive.
    /// </summary>
    public void ModifyBasicAttack(Attack attack)
    {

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
