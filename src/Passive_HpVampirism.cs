/*
 * Adds a fixed life-absorb amount to every skill attack and basic attack as it is modified,
 * attaches an on-hit effect when one is assigned, and marks the passive active. Each such hook
 * restarts a 0.2-second countdown. PostConstantPassive runs the countdown down with the delta time
 * it receives and clears active when it reaches zero, so IsActive is true only shortly after the
 * most recent attack.
 */
using UnityEngine;

public class Passive_HpVampirism : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Added to the attack's existing lifeAbsorb, so it stacks with whatever value the attack
    /// already carries.
    /// </summary>
    public float lifeAbsorb;
    public GameObject effect;

    /// <summary>
    /// Seconds the passive stays reported as active after the last modified attack.
    /// </summary>
    private float deactivateTime = 0.2f;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private bool active;
    private float deactivateTimeCounter;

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
        // The countdown only runs while positive, so once it expires it stays at or below zero
        // until an attack hook resets it. For example, with 0.15-second ticks, active clears on
        // the second tick after an attack.
        if (deactivateTimeCounter > 0)
        {
            deactivateTimeCounter -= deltaTime;

            if (deactivateTimeCounter <= 0)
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
        attack.lifeAbsorb += lifeAbsorb;

        if(effect != null)
        {
            // Replaces any on-hit attachment already set on the attack. When no effect is
            // assigned, the attack is left as it was.
            attack.effectOnHitAttach = effect;
        }

        active = true;
        // Resets the countdown instead of adding to it, so rapid attacks hold it at 0.2 and never
        // extend it further.
        deactivateTimeCounter = deactivateTime;
    }

    public void ModifySkill_2(Attack attack)
    {
        attack.lifeAbsorb += lifeAbsorb;

        if (effect != null)
        {
            attack.effectOnHitAttach = effect;
        }

        active = true;
        deactivateTimeCounter = deactivateTime;
    }

    public void ModifySkill_3(Attack attack)
    {
        attack.lifeAbsorb += lifeAbsorb;

        if (effect != null)
        {
            attack.effectOnHitAttach = effect;
        }

        active = true;
        deactivateTimeCounter = deactivateTime;
    }

    public void ModifySkill_4(Attack attack)
    {
        attack.lifeAbsorb += lifeAbsorb;

        if (effect != null)
        {
            attack.effectOnHitAttach = effect;
        }

        active = true;
        deactivateTimeCounter = deactivateTime;
    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {
        attack.lifeAbsorb += lifeAbsorb;

        if (effect != null)
        {
            attack.effectOnHitAttach = effect;
        }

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
