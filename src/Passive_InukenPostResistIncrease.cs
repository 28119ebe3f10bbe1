/*
 * Raises the actor's six resistances for a while after each skill 1 cast. ModifySkill_1 records
 * the attack and arms the buff. ConstantPassive first runs out any current buff; then, once the
 * stored attack is null and the actor is grounded on an activable frame, it restarts the timer and
 * applies the resistances. The active flag tracks whether the bonuses are currently added, so each
 * one is added once and removed once.
 */
using UnityEngine;

public class Passive_InukenPostResistIncrease : MonoBehaviour, IDogPassive
{
    public float physicalResistanceIncrease;
    public float fireResistanceIncrease;
    public float electricResistanceIncrease;
    public float waterResistanceIncrease;
    public float iceResistanceIncrease;
    public float poisonResistanceIncrease;
    public float buffDuration = 10f;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    /// <summary>
    /// Set by ModifySkill_1; the buff waits until this compares equal to null.
    /// </summary>
    Attack inuken;
    bool buffReady;

    bool active;
    float buffTimeCounter;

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
        // Expiry runs before the grant check. A buff that ends on the same frame a new one is
        // granted is therefore removed and then added back, leaving it applied once.
        if (buffTimeCounter > 0f)
        {
            buffTimeCounter -= Time.deltaTime;

            if (buffTimeCounter <= 0f)
            {
                active = false;

                // Each removal mirrors an addition below, so changing one list means changing the
                // other to keep the actor's resistances balanced.
                actor.AddResistance(Global.DamageType.normal, -physicalResistanceIncrease);
                actor.AddResistance(Global.DamageType.fire, -fireResistanceIncrease);
                actor.AddResistance(Global.DamageType.electric, -electricResistanceIncrease);
                actor.AddResistance(Global.DamageType.water, -waterResistanceIncrease);
                actor.AddResistance(Global.DamageType.ice, -iceResistanceIncrease);
                actor.AddResistance(Global.DamageType.poison, -poisonResistanceIncrease);
            }
        }
        
        if(inuken == null && buffReady && !actor.state_aerial && actor.activable_frame)
        {
            // A recast while the buff is up only refreshes the duration: with buffDuration 10, a
            // recast at 6 seconds keeps the bonus until 16.
            buffTimeCounter = buffDuration;
            buffReady = false;

            // The active guard stops repeated casts from stacking the same increase.
            if (!active)
            {
                active = true;

                actor.AddResistance(Global.DamageType.normal, physicalResistanceIncrease);
                actor.AddResistance(Global.DamageType.fire, fireResistanceIncrease);
                actor.AddResistance(Global.DamageType.electric, electricResistanceIncrease);
                actor.AddResistance(Global.DamageType.water, waterResistanceIncrease);
                actor.AddResistance(Global.DamageType.ice, iceResistanceIncrease);
                actor.AddResistance(Global.DamageType.poison, poisonResistanceIncrease);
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
        inuken = attack;
        buffReady = true;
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
