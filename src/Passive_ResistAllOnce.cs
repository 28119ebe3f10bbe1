/*
 * Grants a recharging shield that fully blocks one hit. While the shield is down,
 * PostConstantPassive counts regen time. When the count reaches regenTime, the six avoid values
 * are saved and set to 1, and the shield shows. The next AtTakeDamage pops it: the saved values
 * are restored, an explosion plays, and the actor turns invulnerable for postInvincibleFrames
 * fixed ticks, counted down by PostConstantFixedPassive. The regen counter restarts at zero on
 * each pop.
 */
using UnityEngine;

public class Passive_ResistAllOnce : MonoBehaviour, IDogPassive
{
    public GameObject shieldEffect;
    public GameObject shieldRotatingVisual;
    public GameObject impactExplosion;
    public GameObject regenEffect;

    public float rotationMultiplier = 1;
    public float regenTime = 30;
    public int postInvincibleFrames = 15;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;

    private bool active;
    private float regenTimeCounter;

    private int postInvincibleFramesCounter;

    private float original_avoid_physical;
    private float original_avoid_fire;
    private float original_avoid_electric;
    private float original_avoid_water;
    private float original_avoid_ice;
    private float original_avoid_poison;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // Starts five seconds short of regenTime, so the first shield arrives after 5 seconds
        // instead of the full 30 by default.
        regenTimeCounter = regenTime - 5;
        regenEffect.SetActive(true);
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
        if (!active)
        {
            // Keeps counting during the post-hit invulnerable frames too, since those also run
            // while the shield is inactive.
            regenTimeCounter += deltaTime;
            if (regenTimeCounter >= regenTime)
            {
                regenEffect.SetActive(false);
                shieldEffect.SetActive(true);

                // The saved values are taken when the shield goes up, so they reflect the actor
                // just before it.
                original_avoid_physical = actor.avoid_physical;
                original_avoid_fire = actor.avoid_fire;
                original_avoid_electric = actor.avoid_electric;
                original_avoid_water = actor.avoid_water;
                original_avoid_poison = actor.avoid_poison;
                original_avoid_ice = actor.avoid_ice;

                actor.avoid_physical = 1;
                actor.avoid_fire = 1;
                actor.avoid_electric = 1;
                actor.avoid_water = 1;
                actor.avoid_poison = 1;
                actor.avoid_ice = 1;
                active = true;
            }
        }
        else
        {
            // Spins the shield visual by the current momentum on every call, with no time scaling;
            // Transform.Rotate reads the angle in degrees.
            shieldRotatingVisual.transform.Rotate(Vector3.forward, -characterBehaviour.currentMomentum * rotationMultiplier);
        }
    }

    public void ConstantFixedPassive()
    {
    }

    public void PostConstantFixedPassive()
    {
        // Counts down only while the shield is down and the counter is above zero. Starting from
        // 15, the fifteenth fixed tick clears invulnerability and shows the regen effect.
        if(!active && postInvincibleFramesCounter > 0)
        {
            postInvincibleFramesCounter--;
            if(postInvincibleFramesCounter <= 0)
            {
                actor.invulnerable = false;
                regenEffect.SetActive(true);
            }
        }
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
        // Any damage event while active pops the shield, whatever dmg or its type. The restore
        // overwrites the avoid values with the saved ones, so changes made to them while the
        // shield was up do not carry over.
        if (active)
        {
            shieldEffect.SetActive(false);

            GameObject impact = EffectsPool.instance.GetEffect(impactExplosion);
            impact.transform.position = transform.position;
            impact.SetActive(true);

            actor.avoid_physical = original_avoid_physical;
            actor.avoid_fire = original_avoid_fire;
            actor.avoid_electric = original_avoid_electric;
            actor.avoid_water = original_avoid_water;
            actor.avoid_poison = original_avoid_poison;
            actor.avoid_ice = original_avoid_ice;

            actor.invulnerable = true;
            postInvincibleFramesCounter = postInvincibleFrames;

            regenTimeCounter = 0;
            active = false;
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
