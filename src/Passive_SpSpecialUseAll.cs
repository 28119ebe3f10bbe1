/*
 * Spends every whole 10-point bar of stamina on a skill and turns the bars into extra attack
 * power; it draws on HP instead when the actor uses bloodMagic. Skills 1 to 3 consume and apply in
 * one call. Skill 4 splits the work: ModifySkill_4Stance consumes the bars and stores the count in
 * barsConsumed, then ModifySkill_4 applies and clears it. The stance hook must run first, or the
 * bonus is zero.
 */
using UnityEngine;

public class Passive_SpSpecialUseAll : MonoBehaviour, IDogPassive
{
    public float damageIncreasePerBar;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;

    /// <summary>
    /// Carries the bar count from ModifySkill_4Stance to ModifySkill_4; each hook that applies the
    /// bonus resets it to 0.
    /// </summary>
    private int barsConsumed = 0;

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
        if (actor.bloodMagic)
        {
            // The cast truncates to whole bars and the remainder stays, so HP 37 gives 3 bars and
            // leaves 7.
            barsConsumed = (int)(actor.HP / 10);
            actor.HP = actor.HP % 10;
        }
        else
        {
            // Stamina is split the same way: STA 25 gives 2 bars and leaves 5. With
            // damageIncreasePerBar at 4, the attack gets 8 extra power.
            barsConsumed = (int)(actor.STA / 10);
            actor.STA = actor.STA % 10;
        }
        // Under 10 points means 0 bars and a bonus of 0.
        attack.SetAdditionalAttackPower(damageIncreasePerBar * barsConsumed);

        barsConsumed = 0;
    }

    public void ModifySkill_2(Attack attack)
    {
        if (actor.bloodMagic)
        {
            barsConsumed = (int)(actor.HP / 10);
            actor.HP = actor.HP % 10;
        }
        else
        {
            barsConsumed = (int)(actor.STA / 10);
            actor.STA = actor.STA % 10;
        }
        attack.SetAdditionalAttackPower(damageIncreasePerBar * barsConsumed);

        barsConsumed = 0;
    }

    public void ModifySkill_3(Attack attack)
    {
        if (actor.bloodMagic)
        {
            barsConsumed = (int)(actor.HP / 10);
            actor.HP = actor.HP % 10;
        }
        else
        {
            barsConsumed = (int)(actor.STA / 10);
            actor.STA = actor.STA % 10;
        }
        attack.SetAdditionalAttackPower(damageIncreasePerBar * barsConsumed);

        barsConsumed = 0;
    }

    public void ModifySkill_4(Attack attack)
    {
        Debug.Log(damageIncreasePerBar * barsConsumed);
        // Uses the count left by ModifySkill_4Stance; without that call the count is 0.
        attack.SetAdditionalAttackPower(damageIncreasePerBar * barsConsumed);

        barsConsumed = 0;
    }

    /// <summary>
    /// Consumes the bars but applies nothing; the count waits in barsConsumed for ModifySkill_4.
    /// </summary>
    public void ModifySkill_4Stance(Counter counter)
    {
        if (actor.bloodMagic)
        {
            barsConsumed = (int)(actor.HP / 10);
            actor.HP = actor.HP % 10;
        }
        else
        {
            barsConsumed = (int)(actor.STA / 10);
            actor.STA = actor.STA % 10;
        }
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
