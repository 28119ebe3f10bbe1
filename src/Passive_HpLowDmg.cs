/*
 * While the actor's HP is at or below a fraction of its maximum, adds a flat bonus to the
 * additional attack power of every skill and basic attack. ConstantPassive checks the threshold
 * each tick, stores the bonus in currentDamageIncrease and shows or hides a visual effect. The
 * ModifySkill and ModifyBasicAttack hooks pass that stored value to each attack, so an attack gets
 * whatever the last check decided. While the bonus holds, time accumulates toward an achievement
 * that unlocks after 60 continuous seconds at low health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Passive_HpLowDmg : MonoBehaviour, IDogPassive
{
    public float increaseDamagePercent;
    /// <summary>
    /// A fraction of MaxHP, not a percent. For example, 0.3 with a MaxHP of 200 applies the bonus
    /// at HP 60 or less.
    /// </summary>
    public float healthPercentThreshhold;
    public GameObject effect;
    /// <summary>
    /// Enabled when the passive switches off and disabled while it is on.
    /// </summary>
    public TimedScale outEffect;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private float currentDamageIncrease;
    private bool active;

    private float totalTime;
    private bool achievementUnlocked;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        if (AchievementsDatabase.instance != null)
        {
            achievementUnlocked = AchievementsDatabase.instance.IsAchievementUnlocked("achieve_dogs_corgi");
        }
    }

    public void OneTimePassive()
    {

    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {
        // Inclusive comparison, so HP exactly at the threshold counts as low.
        if (actor.HP <= actor.MaxHP * healthPercentThreshhold)
        {
            currentDamageIncrease = increaseDamagePercent;
            outEffect.enabled = false;
            effect.gameObject.SetActive(true);
            active = true;

            if (!achievementUnlocked)
            {
                // Time is added only on low-HP ticks, and the other branch resets the total, so
                // the 60 seconds must be continuous.
                totalTime += Time.deltaTime;

                if (totalTime >= 60f)
                {
                    achievementUnlocked = true;

                    if (AchievementsDatabase.instance != null)
                    {
                        AchievementsDatabase.instance.UnlockAchievement("achieve_dogs_corgi");
                    }
                }
            }
        }
        else
        {
            currentDamageIncrease = 0f;
            outEffect.enabled = true;
            active = false;
            // This branch runs on every tick above the threshold, so a new delayed-hide coroutine
            // starts each tick while HP stays high.
            StartCoroutine(DisableEffect());
            totalTime = 0f;
        }
    }

    private IEnumerator DisableEffect()
    {
        yield return new WaitForSeconds(0.2f);

        // HP is checked again after the wait, so the effect stays visible if HP dropped back under
        // the threshold during the 0.2 seconds.
        if (actor.HP > actor.MaxHP * healthPercentThreshhold)
        {
            effect.gameObject.SetActive(false);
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
        // Passes 0 above the threshold. The value comes from the most recent ConstantPassive, not
        // from HP at the moment of the attack.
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
        // Acts only while the bonus is on and mirrors the above-threshold branch of
        // ConstantPassive. A later ConstantPassive at low HP turns the bonus back on.
        if (active)
        {
            currentDamageIncrease = 0f;
            outEffect.enabled = true;
            active = false;
            StartCoroutine(DisableEffect());
            totalTime = 0f;
        }
    }
}
