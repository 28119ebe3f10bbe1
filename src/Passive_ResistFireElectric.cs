/*
 * Adds flat fire and electric resistance and avoidance once. It also shows a short shield effect
 * when a fire or shock hit deals no damage. AtTakeDamage sets active and a 0.2 second timer, and
 * PostConstantPassive counts the timer down and clears active. As a result, IsActive reports true
 * briefly after each blocked hit.
 */
using UnityEngine;

public class Passive_ResistFireElectric : MonoBehaviour, IDogPassive
{
    public float resistance_Fire;
    public float resistance_Electric;
    public GameObject effect_resistanceShield;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private float deactivateTime = 0.2f;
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

    /// <summary>
    /// Each amount goes to both the resistance and the avoid field. For example, resistance_Fire
    /// 0.25 raises resistance_fire and avoid_fire by 0.25 each; repeated calls stack.
    /// </summary>
    public void OneTimePassive()
    {
        actor.resistance_fire += resistance_Fire;
        actor.resistance_electric += resistance_Electric;
        actor.avoid_fire += resistance_Fire;
        actor.avoid_electric += resistance_Electric;
    }

    public void ConditionalPassive()
    {
    }

    public void ConstantPassive()
    {
    }

    public void PostConstantPassive(float deltaTime)
    {
        // Counts only while positive, so active stays as it is until a blocked hit arms the timer
        // again.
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
        // Needs dmg to be exactly zero, so a fire or shock hit that deals any damage shows
        // nothing. Another such hit restarts the full 0.2 seconds.
        if ((attackProperties.firePoints > 0 && dmg == 0) || (attackProperties.shockChance > 0 && dmg == 0))
        {
            // The pooled effect is parented to this object, so it follows the actor.
            GameObject resitVfx = EffectsPool.instance.GetEffect(effect_resistanceShield);
            resitVfx.transform.SetParent(transform);
            resitVfx.transform.position = transform.position;
            resitVfx.SetActive(true);

            active = true;
            deactivateTimeCounter = deactivateTime;

        }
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
