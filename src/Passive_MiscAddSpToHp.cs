/*
 * Trades stamina for health and makes skills cheaper. OneTimePassive moves the actor's whole
 * stamina maximum onto its health maximum, refills health, turns on bloodMagic and zeroes the
 * stamina values. The pre-modify hooks for skills 1 to 3 and the skill 4 stance counter then cut
 * stamina costs by skillCostDecrease.
 */
using UnityEngine;

public class Passive_MiscAddSpToHp : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Fraction removed from the stamina cost; 0.25 turns a cost of 20 into 15.
    /// </summary>
    public float skillCostDecrease;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active;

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
        actor.bloodMagic = true;
        // MaxHP must be raised before MaxSTA is zeroed: with MaxHP 100 and MaxSTA 50, the actor
        // ends on 150 of 150 HP. A second call adds nothing because MaxSTA is already 0, but it
        // still refills HP.
        actor.MaxHP += actor.MaxSTA;
        actor.HP = actor.MaxHP;

        actor.MaxSTA = 0;
        actor.STA = 0;
        actor.STA1 = 0;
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
        attack.staminaCost *= 1 - skillCostDecrease;
    }

    public void PreModifySkill_2(Attack attack)
    {
        attack.staminaCost *= 1 - skillCostDecrease;
    }

    public void PreModifySkill_3(Attack attack)
    {
        attack.staminaCost *= 1 - skillCostDecrease;
    }

    /// <summary>
    /// Skill 4's attack keeps its full cost; only its stance counter is reduced.
    /// </summary>
    public void PreModifySkill_4(Attack attack)
    {

    }

    public void PreModifySkill_4Stance(Counter counter)
    {
        counter.staminaCost *= 1 - skillCostDecrease;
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
