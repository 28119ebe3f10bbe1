/*
 * Adds flat ice and poison resistance and avoidance once. When an ice or poison hit deals no
 * damage, it flashes a shield effect and keeps IsActive true for 0.2 seconds. Each such hit also
 * adds one progress point to an achievement, unless the achievement was already unlocked when
 * Construct ran.
 */
using UnityEngine;

public class Passive_ResistIcePoison : MonoBehaviour, IDogPassive
{
    public float resistance_Ice;
    public float resistance_Poison;
    public GameObject effect_resistanceShield;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private float deactivateTime = 0.2f;
    private bool active;
    private float deactivateTimeCounter;

    /// <summary>
    /// Read once in Construct; stays false when no AchievementsDatabase instance exists.
    /// </summary>
    bool achievementUnlocked = false;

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
            achievementUnlocked = AchievementsDatabase.instance.IsAchievementUnlocked("achieve_dogs_husky");
        }
    }

    public void OneTimePassive()
    {
        // The same amount goes to resistance and to avoid for each element, and each call adds it
        // again.
        actor.resistance_ice += resistance_Ice;
        actor.resistance_poison += resistance_Poison;
        actor.avoid_ice += resistance_Ice;
        actor.avoid_poison += resistance_Poison;
    }

    public void ConditionalPassive()
    {
    }

    public void ConstantPassive()
    {
    }

    public void PostConstantPassive(float deltaTime)
    {
        // Decrements only while positive and drops active once the count crosses zero. A single
        // tick of 0.25 ends the 0.2 window in one step.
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
        // Counts hits with poison or ice points and exactly zero damage; a hit that deals any
        // damage does not count.
        if ((attackProperties.poisonPoints > 0 && dmg == 0) || (attackProperties.icePoints > 0 && dmg == 0))
        {
            GameObject resitVfx = EffectsPool.instance.GetEffect(effect_resistanceShield);
            resitVfx.transform.SetParent(transform);
            resitVfx.transform.position = transform.position;
            resitVfx.SetActive(true);

            active = true;
            deactivateTimeCounter = deactivateTime;

            // Progress needs a live database instance. The cached flag is not refreshed here, so
            // it reflects the state at Construct.
            if(!achievementUnlocked && AchievementsDatabase.instance != null)
            {
                AchievementsDatabase.instance.AddAchievementProgress("achieve_dogs_husky", 1);
            }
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
