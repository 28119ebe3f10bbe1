/*
 * Applies a timed set of additive bonuses to the actor it is parented under. ApplyBuffs adds the
 * stat and resistance deltas once, armor is forced every frame, and on expiry the same deltas are
 * subtracted and the object destroyed. Because values are added and subtracted rather than set,
 * several buffs stack. The heal is not reversed.
 */
using UnityEngine;

/// <summary>
/// Define beneficios u otros efectos al personaje que atrape esto
/// </summary>
public class BuffUp : MonoBehaviour
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    public float buffDuration;
    float buffDurationCounter;
    [Header("Buff types")]
    public float selfHeal;
    public float additionalMovementSpeed;
    public float additionalBasicAttackSpeed;
    public float additionalSpecialAttackSpeed;
    public float additionalAttackPower;
    public int changeLaneCost;
    [Space(10)]
    public float physicalDamageReduction;
    public float fireDamageReduction;
    public float electricDamageReduction;
    public float iceDamageReduction;
    public float poisonDamageReduction;
    [Space(10)]
    public bool armor;
    public bool invulnerable;


    bool buffed;
    bool buffsRemoved;

    private void Awake()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        // If no character is found yet, nothing is applied here, and Update retries every frame
        // while actor is null.
        ApplyBuffs();
    }

    private void OnEnable()
    {
        buffDurationCounter = buffDuration;
    }

    private void Update()
    {
        if (actor == null)
        {
            actor = GetComponentInParent<Actor>();
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

            ApplyBuffs();
        }
        else
        {
            if (armor)
            {
                // Armor is overwritten each frame rather than added, so any drain is undone on the
                // next frame.
                actor.hurtbox.armor = 999f;
            }
        }

        buffDuration -= Time.deltaTime;

        // RemoveBuffs also runs from OnDisable when Destroy disables the object, and buffsRemoved
        // stops a second subtraction.
        if (buffDuration <= 0)
        {
            RemoveBuffs();
            Destroy(gameObject);
        }
    }

    void ApplyBuffs()
    {
        if (buffed)
        {
            return;
        }
        if (characterBehaviour == null)
        {
            return;
        }
        // buffed blocks a second application from Update's retry.
        buffed = true;
        actor.AddHP(selfHeal);

        characterBehaviour.additinalMovementSpeedMultiplier += additionalMovementSpeed;

        characterBehaviour.additionalBasicAttackSpeedMultiplier += additionalBasicAttackSpeed;
        characterBehaviour.additionalSpecialAttackSpeedMultiplier += additionalSpecialAttackSpeed;

        characterBehaviour.additionalAttackPower += additionalAttackPower;

        characterBehaviour.rowShiftStaminaCost += changeLaneCost;

        actor.resistance_physical += physicalDamageReduction;
        actor.resistance_fire += fireDamageReduction;
        actor.resistance_electric += electricDamageReduction;
        actor.resistance_ice += iceDamageReduction;
        actor.resistance_poison += poisonDamageReduction;
    }

    void RemoveBuffs()
    {
        if (buffsRemoved || !buffed)
        {
            return;
        }
        buffsRemoved = true;
        characterBehaviour.additinalMovementSpeedMultiplier -= additionalMovementSpeed;

        characterBehaviour.additionalBasicAttackSpeedMultiplier -= additionalBasicAttackSpeed;
        characterBehaviour.additionalSpecialAttackSpeedMultiplier -= additionalSpecialAttackSpeed;

        characterBehaviour.additionalAttackPower -= additionalAttackPower;

        characterBehaviour.rowShiftStaminaCost -= changeLaneCost;

        actor.resistance_physical -= physicalDamageReduction;
        actor.resistance_fire -= fireDamageReduction;
        actor.resistance_electric -= electricDamageReduction;
        actor.resistance_ice -= iceDamageReduction;
        actor.resistance_poison -= poisonDamageReduction;

        if (armor)
        {
            // Armor is set to 0 rather than restored to its earlier value.
            actor.hurtbox.armor = 0f;
        }
    }

    private void OnDisable()
    {
        RemoveBuffs();
    }
}
