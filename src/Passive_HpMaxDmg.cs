/*
 * While the actor's HP is at or above its maximum, adds a flat bonus to the additional attack
 * power of every skill and basic attack. ConstantPassive decides each tick whether the bonus
 * applies and stores it, and the attack hooks pass that stored value to each attack. When HP drops
 * below full, outEffect is enabled and the effect object is hidden after a 0.2-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Passive_HpMaxDmg : MonoBehaviour, IDogPassive
{
    public float increaseDamagePercent;
    public GameObject effect;
    public TimedScale outEffect;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private float currentDamageIncrease;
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

    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {
        // Greater-or-equal, so HP equal to MaxHP counts, as does any HP above it.
        if (actor.HP >= actor.MaxHP)
        {
            currentDamageIncrease = increaseDamagePercent;
            // Shown on every full-HP tick, which brings the effect back if an earlier delayed hide
            // has turned it off.
            effect.gameObject.SetActive(true);
            active = true;
        }
        else
        {
            currentDamageIncrease = 0f;
            outEffect.enabled = true;
            // A coroutine starts on every tick below full HP. Each one hides the effect 0.2
            // seconds later without checking HP again.
            StartCoroutine(DisableEffect());
            active = false;
        }
    }

    private IEnumerator DisableEffect()
    {
        yield return new WaitForSeconds(0.2f);
        effect.gameObject.SetActive(false);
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
        // Passes 0 unless the last ConstantPassive saw full HP.
        attack.SetAdditionalAttackPower(currentDamageIncrease);
    }

    public void ModifySkill_2(Attack attack)
    {
        attack.SetAdditionalAttackPower(currentDamageIncrease);
    }

    public void ModifySkill_3(Attack attack)
    {
        attack.SetAdditionalAttackPower(currentDamageIncrease);
    }

    public void ModifySkill_4(Attack attack)
    {
        attack.SetAdditionalAttackPower(currentDamageIncrease);
    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {
        attack.SetAdditionalAttackPower(currentDamageIncrease);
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
