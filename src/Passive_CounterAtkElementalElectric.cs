/*
 * Turns the fourth skill's attack electric and follows it with a timed line of lightning strikes.
 * ModifySkill_4 sets the hitbox's damage type and a shockChance of 1, records the position and
 * facing, and restarts the strike sequence. It also appends a kick effect to the attack's
 * animation once per animation. ConstantFixedPassive then counts one per call and, every
 * framesPerStrike calls, summons the next strike from the list through SummonLightningStrike,
 * which pulls an effect from the pool, tags its hitbox and places it ahead of the recorded point.
 */
using System.Collections.Generic;
using UnityEngine;

public class Passive_CounterAtkElementalElectric : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    public GameObject electricKick;
    public GameObject lightningStrike;

    /// <summary>
    /// Distances in grid squares, one per strike, fired in list order.
    /// </summary>
    public List<int> strikes;
    /// <summary>
    /// For example, 5 with strikes {1, 2, 3} fires on the 5th, 10th and 15th call after activation,
    /// since the counter increments before the check.
    /// </summary>
    public int framesPerStrike;

    int framesPerStrikeCounter;
    int strikeIndex;
    /// <summary>
    /// Position and facing are captured when the attack is modified, so the strikes stay anchored
    /// there even if the character moves.
    /// </summary>
    Vector3 originalPoint;
    bool originalOrientation;

    /// <summary>
    /// Animation frame on which the appended kick effect is shown.
    /// </summary>
    int frameToShow = 8;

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
        if(active)
        {
            framesPerStrikeCounter++;
            if(framesPerStrikeCounter >= framesPerStrike)
            {
                SummonLightningStrike(strikes[strikeIndex]);
                strikeIndex++;
                framesPerStrikeCounter = 0;
                if(strikeIndex >= strikes.Count)
                {
                    // Ends the sequence after the last entry, which also makes IsActive return
                    // false.
                    active = false;
                }
            }
        }
    }

    private void SummonLightningStrike(int distance)
    {
        // A square width of 1.5 with distance 2 gives 3 units.
        float forwardDistance = GridSystem.instance.squareSize.x * distance;
        GameObject lightningStrikeEffect = EffectsPool.instance.GetEffect(lightningStrike);
        Hitbox lightningStrikeHitbox = lightningStrikeEffect.GetComponentInChildren<Hitbox>();
        // The pooled strike's hitbox gets this actor and its faction on every use.
        lightningStrikeHitbox.signature = actor;
        lightningStrikeHitbox.faction = actor.faction;
        // Facing left places strikes toward negative x; otherwise they go toward positive x.
        if(originalOrientation)
        {
            lightningStrikeEffect.transform.position = originalPoint - forwardDistance * Vector3.right;
        }else
        {
            lightningStrikeEffect.transform.position = originalPoint + forwardDistance * Vector3.right;
        }
        lightningStrikeEffect.SetActive(true);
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
        attack.hitbox.damageType = Global.DamageType.electric;
        attack.hitbox.attackProperties.shockChance = 1;

        // Restarts from the first strike, so a new counter during a running sequence drops its
        // remaining strikes.
        active = true;
        strikeIndex = 0;
        framesPerStrikeCounter = 0;
        originalPoint = transform.position;
        
        if (characterBehaviour.facingLeft)
        {
            originalOrientation = true;
        }else
        {
            originalOrientation = false;
        }

        if (electricKick != null && !HasElectricKick(attack))
        {
            AnimationOverwrite attackAnimationOverwrite = attack.GetComponent<AnimationOverwrite>();
            EffectFrames electricKickFramesPair = new EffectFrames();
            electricKickFramesPair.effect = electricKick;
            electricKickFramesPair.frame = frameToShow;
            // Copies the existing pairs into an array one longer and puts the kick last, e.g. 3
            // effects become 4 with the kick at index 3.
            EffectFrames[] newEffectFramesPairs = new EffectFrames[attackAnimationOverwrite.animation.effects.Length + 1];
            for (int i = 0; i < newEffectFramesPairs.Length-1 ; i++)
            {
                newEffectFramesPairs[i] = attackAnimationOverwrite.animation.effects[i];
            }
            newEffectFramesPairs[newEffectFramesPairs.Length-1] = electricKickFramesPair;
            // Written onto the animation itself, so later counters find the kick effect already
            // present and add no other.
            attackAnimationOverwrite.animation.effects = newEffectFramesPairs;
        }
    }

    private bool HasElectricKick(Attack attack)
    {
        // Matches by comparing each effect with the kick prefab reference.
        foreach (EffectFrames pair in attack.GetComponent<AnimationOverwrite>().animation.effects)
        {
            if (pair.effect == electricKick)
            {
                return true;
            }
        }
        return false;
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
