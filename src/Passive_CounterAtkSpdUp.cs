/*
 * Grants a stacking, timed buff triggered through the fourth skill. ModifySkill_4 only raises a
 * flag, and the next ConstantPassive consumes it to add one stack: basic attack speed, special
 * attack speed, movement speed and attack power go up on the character behaviour, a stack marker
 * is spawned and the buff timer restarts. Stacks are capped at maxStacks, but a trigger at the cap
 * still refreshes the timer. When the timer runs out, or ClearPassive is called while the buff is
 * active, all stacks are removed from the behaviour in one step and their markers are destroyed.
 * An achievement unlocks once a single unbroken run of the buff lasts more than 60 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Passive_CounterAtkSpdUp : MonoBehaviour, IDogPassive
{
    public int maxStacks;
    public float basicAtkSpeedIncrease;
    public float specialAtkSpeedIncrease;
    public float movementSpeedIncrease;
    public float attackPowerIncrease;
    public float buffDuration;

    public GameObject activationEffect;
    public GameObject constantEffect;
    public GameObject stackEffect;
    public Transform stackContainer;

    /// <summary>
    /// Stack markers spawned under stackContainer, one per current stack. They are destroyed and
    /// the list is emptied whenever the stacks are removed.
    /// </summary>
    private List<GameObject> stacksEffects;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private bool active;
    /// <summary>
    /// Set by ModifySkill_4 and consumed by the next ConstantPassive, so the stack is applied on
    /// the update tick and not during attack setup.
    /// </summary>
    private bool buffReady;
    /// <summary>
    /// Remaining buff time in seconds. The buff counts as running while this is above zero.
    /// </summary>
    private float timeCounter;
    /// <summary>
    /// Seconds the buff has stayed up since its first stack; used only for the achievement check.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Distance of each stack marker from the container origin on the local XZ plane.
    /// </summary>
    private float radius = 1.1f;
    private int currentStacks;
    private bool achievementUnlocked;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        stacksEffects = new List<GameObject>();

        // If there is no achievement database, achievementUnlocked stays false and the 60-second
        // check later skips the unlock call.
        if (AchievementsDatabase.instance != null)
        {
            achievementUnlocked = AchievementsDatabase.instance.IsAchievementUnlocked("achieve_dogs_akita");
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
        if (timeCounter > 0)
        {
            timeCounter -= Time.deltaTime;

            totalTime += Time.deltaTime;

            // The strict greater-than means more than 60 seconds are needed. The flag is set even
            // without a database, so this branch fires at most once.
            if (!achievementUnlocked && totalTime > 60f)
            {
                achievementUnlocked = true;

                if (AchievementsDatabase.instance != null)
                {
                    AchievementsDatabase.instance.UnlockAchievement("achieve_dogs_akita");
                }
            }

            if (timeCounter <= 0)
            {
                // Removes all stacks at once by multiplying each per-stack increase by the count.
                // For example, 3 stacks of 0.1 take 0.3 off, which matches the three separate
                // additions. This must run before currentStacks is zeroed.
                characterBehaviour.additionalBasicAttackSpeedMultiplier -= basicAtkSpeedIncrease * currentStacks;
                characterBehaviour.additionalSpecialAttackSpeedMultiplier -= specialAtkSpeedIncrease * currentStacks;
                characterBehaviour.additinalMovementSpeedMultiplier -= movementSpeedIncrease * currentStacks;
                characterBehaviour.additionalAttackPower -= attackPowerIncrease * currentStacks;
                currentStacks = 0;
                active = false;

                // Unity defers Destroy to the end of the frame, so the list is also cleared
                // explicitly to drop its references at once.
                for (int i = stacksEffects.Count - 1; i >= 0; i--)
                {
                    Destroy(stacksEffects[i]);
                }

                stacksEffects.Clear();

                if (constantEffect != null)
                {
                    constantEffect.SetActive(false);
                }
            }
        }

        // Runs after the expiry check, so a trigger in the same frame the timer expires starts
        // again from a single stack.
        if (buffReady)
        {
            buffReady = false;

            // At the cap, no bonus or marker is added, but the timer below is still reset.
            if (currentStacks < maxStacks)
            {
                currentStacks++;

                // The first stack restarts the achievement timer, so only an unbroken chain of
                // refreshes counts toward the 60 seconds.
                if (currentStacks == 1)
                {
                    totalTime = 0f;
                }

                characterBehaviour.additionalBasicAttackSpeedMultiplier += basicAtkSpeedIncrease;
                characterBehaviour.additionalSpecialAttackSpeedMultiplier += specialAtkSpeedIncrease;
                characterBehaviour.additinalMovementSpeedMultiplier += movementSpeedIncrease;
                characterBehaviour.additionalAttackPower += attackPowerIncrease;
                active = true;

                if (activationEffect != null)
                {
                    // A pooled one-shot effect is placed at this passive's position each time a
                    // stack is added.
                    GameObject sfx = EffectsPool.instance.GetEffect(activationEffect);
                    sfx.transform.position = transform.position;
                    sfx.SetActive(true);
                }

                if (constantEffect != null)
                {
                    constantEffect.SetActive(true);
                }

                // Parented under stackContainer, so the localPosition set below is relative to the
                // container.
                GameObject part = Instantiate(stackEffect, stackContainer);

                stacksEffects.Add(part);

                // All markers are laid out again evenly on a circle whenever one is added. With 3
                // markers the angles are 0, 2π/3 and 4π/3, i.e. 120 degrees apart at radius 1.1.
                for (int i = 0; i < stacksEffects.Count; i++)
                {
                    float angle = i * Mathf.PI * 2f / stacksEffects.Count;
                    Vector3 newPos = new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
                    stacksEffects[i].transform.localPosition = newPos;
                }
            }

            // Every trigger restarts the full duration, whether or not a stack was added.
            timeCounter = buffDuration;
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

    }

    public void ModifySkill_2(Attack attack)
    {

    }

    public void ModifySkill_3(Attack attack)
    {

    }

    public void ModifySkill_4(Attack attack)
    {
        // Only arms the flag; ConstantPassive applies the stack on its next call.
        buffReady = true;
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
        // Guarded by active, so a second call, or a call after the buff has expired, subtracts
        // nothing more.
        if (active)
        {
            characterBehaviour.additionalBasicAttackSpeedMultiplier -= basicAtkSpeedIncrease * currentStacks;
            characterBehaviour.additionalSpecialAttackSpeedMultiplier -= specialAtkSpeedIncrease * currentStacks;
            characterBehaviour.additinalMovementSpeedMultiplier -= movementSpeedIncrease * currentStacks;
            characterBehaviour.additionalAttackPower -= attackPowerIncrease * currentStacks;
            currentStacks = 0;
            active = false;

            for (int i = stacksEffects.Count - 1; i >= 0; i--)
            {
                Destroy(stacksEffects[i]);
            }

            stacksEffects.Clear();

            if (constantEffect != null)
            {
                constantEffect.SetActive(false);
            }
        }
    }
}
