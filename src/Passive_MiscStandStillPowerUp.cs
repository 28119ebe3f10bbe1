/*
 * Builds damage stacks over time and spends all of them on the next attack. PostConstantPassive
 * adds time each tick until timeToPowerUpWhileStanding is reached. StackUp then adds a stack and
 * shows its effect. Every attack hook calls DeterminePowerUp to turn the stacks into extra damage,
 * then resets them. Two timers gate charging: cooldownChargeTimer pauses it briefly after each
 * stack, and cooldownDischargeTimer pauses it after an attack. The active flag is true from the
 * first stack until the stacks are spent or cleared.
 */
using UnityEngine;

public class Passive_MiscStandStillPowerUp : MonoBehaviour, IDogPassive
{
    public float timeToPowerUpWhileStanding;
    public int maxStacks;
    public float extraDamagePerStack;

    public GameObject[] chargingEffects;
    public GameObject[] stackEffects;
    public GameObject[] impactEffects;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;

    private float timeCounterStanding = 0;
    private int stacks = 0;
    public float cooldownCharge = 0.15f;
    public float cooldownDischarge = 1;

    private float cooldownChargeTimer;
    private float cooldownDischargeTimer;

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

    /// <summary>
    /// Shows only the charging effect at index stacks and hides the rest. Once stacks reaches
    /// chargingEffects.Length, no charging effect is shown.
    /// </summary>
    private void ChargingEffect()
    {
        for (int i = 0; i < chargingEffects.Length; i++)
        {
            if (i != stacks)
                chargingEffects[i].SetActive(false);
            else
                chargingEffects[i].SetActive(true);
        }
    }

    public void PostConstantPassive(float deltaTime)
    {
        // The discharge wait is checked before the charge wait, so after an attack no charge time
        // builds up until it runs out. With cooldownDischarge at 1, that is one second of no
        // charging.
        if(cooldownDischargeTimer > 0)
        {
            cooldownDischargeTimer -= deltaTime;
            return;
        }

        if (cooldownChargeTimer > 0)
        {
            cooldownChargeTimer -= deltaTime;
            return;
        }


        // Charging stops at maxStacks. With timeToPowerUpWhileStanding 1 and maxStacks 3, three
        // stacks take about three seconds of ticks plus the charge cooldowns between them.
        if (stacks < maxStacks)
        {
            timeCounterStanding += Time.deltaTime;

            ChargingEffect();

            if (timeCounterStanding >= timeToPowerUpWhileStanding)
            {
                StackUp();
                timeCounterStanding = 0;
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

    /// <summary>
    /// Needs stackEffects to hold at least maxStacks entries, because stacks - 1 indexes it. Hides
    /// every stack effect except the newest, hides the charging effects, and starts the short
    /// charge cooldown.
    /// </summary>
    private void StackUp()
    {
        stacks++;
        for (int i = 0; i < stackEffects.Length; i++)
        {
            stackEffects[i].SetActive(false);
        }
        stackEffects[stacks - 1].SetActive(true);
        for (int i = 0; i < chargingEffects.Length; i++)
        {
            chargingEffects[i].SetActive(false);
        }

        cooldownChargeTimer = cooldownCharge;
        active = true;
    }
    /// <summary>
    /// Returns extraDamagePerStack times stacks, so 10 per stack with 3 stacks gives 30. It also
    /// starts the discharge cooldown and clears charging progress and visuals. It leaves stacks
    /// unchanged; callers reset them after SetImpactEffect, which still needs the count.
    /// </summary>
    private float DeterminePowerUp()
    {
        float powerUpDamage = 0;

            powerUpDamage = extraDamagePerStack * stacks;

        cooldownDischargeTimer = cooldownDischarge;
        timeCounterStanding = 0;
        for (int i = 0; i < chargingEffects.Length; i++)
        {
            chargingEffects[i].SetActive(false);
        }
        for (int i = 0; i < stackEffects.Length; i++)
        {
            stackEffects[i].SetActive(false);
        }

        return powerUpDamage;
    }

    /// <summary>
    /// Picks the impact effect by stack count, so 1 stack uses index 0. With no stacks, or more
    /// stacks than effects, the hitbox VFX is left as it was.
    /// </summary>
    private void SetImpactEffect(Attack attack)
    {
            if (stacks > 0 && stacks <= impactEffects.Length)
            {
                attack.hitbox.OnHitVfx = impactEffects[stacks -1]; 
                attack.hitbox.snapVfxToHitted = true;
            }
    }

    /// <summary>
    /// Runs even with zero stacks: the attack gains 0 damage but still gets one freeze frame and
    /// restarts the discharge cooldown. The other skill hooks and ModifyBasicAttack follow the same
    /// steps in the same order.
    /// </summary>
    public void ModifySkill_1(Attack attack)
    {
        float powerUpDamage = DeterminePowerUp();

        attack.AddToDamage(powerUpDamage);
        attack.hitbox.onHitFreezeFrames = 1;

        SetImpactEffect(attack);
        stacks = 0;
        active = false;
    }

    public void ModifySkill_2(Attack attack)
    {
        float powerUpDamage = DeterminePowerUp();

        attack.AddToDamage(powerUpDamage);
        attack.hitbox.onHitFreezeFrames = 1;

        SetImpactEffect(attack);
        stacks = 0;
        active = false;
    }

    public void ModifySkill_3(Attack attack)
    {
        float powerUpDamage = DeterminePowerUp();

        attack.AddToDamage(powerUpDamage);
        attack.hitbox.onHitFreezeFrames = 1;

        SetImpactEffect(attack);
        stacks = 0;
        active = false;
    }

    public void ModifySkill_4(Attack attack)
    {
        float powerUpDamage = DeterminePowerUp();

        attack.AddToDamage(powerUpDamage);
        attack.hitbox.onHitFreezeFrames = 1;

        SetImpactEffect(attack);
        stacks = 0;
        active = false;
    }

    public void ModifySkill_4Stance(Counter counter)
    {
    }

    public void ModifyBasicAttack(Attack attack)
    {
        float powerUpDamage = DeterminePowerUp();

        attack.AddToDamage(powerUpDamage);
        attack.hitbox.onHitFreezeFrames = 1;

        SetImpactEffect(attack);
        stacks = 0;
        active = false;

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

    /// <summary>
    /// Acts only while active, so with no stacks it leaves the effects alone. timeCounterStanding
    /// keeps its progress either way.
    /// </summary>
    public void ClearPassive()
    {
        if (active)
        {
            for (int i = 0; i < chargingEffects.Length; i++)
            {
                chargingEffects[i].SetActive(false);
            }
            for (int i = 0; i < stackEffects.Length; i++)
            {
                stackEffects[i].SetActive(false);
            }
            stacks = 0;
            active = false;
        }
    }
}
