/*
 * Holds the inspector-set modifiers one attack carries into damage handling, grouped as general
 * flags, elemental status amounts and terrain and targeting rules. It also provides a method that
 * hands out an independent copy for runtime edits.
 */
using UnityEngine;


[System.Serializable]
public class AttackProperties
{
    [Header("General")]
    public bool ignoreBlock;
    public bool ignoreArmor;
    public bool ignoreCounter;
    public bool ignoreCollisionOnTumble;
    public bool ignoreInvulnerable;
    public bool doesNotChargeSuper;
    [Tooltip("Always consider weight as 1")]
    public bool ignoreWeightOnKnockback;
    public bool snapToHitbox;
    public Vector3 snapToLocalPoint = Vector3.zero;
    public bool forceTerrain;
    public bool ignoreDeathFrames;
    public float flatDmg;//dmg independiente de stats

    [Header("Fire")]
    public int firePoints;
    public int maxFirePoints;

    [Header("Poison")]
    public int poisonPoints;
    public int maxPoisonPoints;
    public bool infect;

    [Header("Electric / Shock")]
    public float shockChance;
    public bool EMP;

    [Header("Ice")]
    public int icePoints;

    [Header("Water / Slow")]
    public float slowRate;
    public float slowDuration;


    [Header("Stun")]
    public float stunDuration;

    [Header("Root")]
    public float rootedDuration;

    [Header("Confuse")]
    public float confuseDuration;


    [Header("Other")]
    public bool destroyTerrain;
    public bool cleanTerrain;
    public bool cannotHitGrabbed;
    public bool cannotHitTumble;
    


    /// <summary>
    /// Builds a field-by-field copy so runtime edits do not touch the source. ignoreDeathFrames,
    /// cannotHitGrabbed and cannotHitTumble are copied along with the other fields.
    /// </summary>
    public void CopyProperties(out AttackProperties newProperties)
    {
        // A new instance is made on every call. Every field is a bool, a number or a Vector3,
        // which is a struct, so the copy shares no state with this object. A field added to the
        // class must also be added here, or copies will hold its default.
        newProperties = new AttackProperties();
        newProperties.ignoreBlock = ignoreBlock;
        newProperties.ignoreArmor = ignoreArmor;
        newProperties.ignoreCounter = ignoreCounter;
        newProperties.ignoreCollisionOnTumble = ignoreCollisionOnTumble;
        newProperties.ignoreInvulnerable = ignoreInvulnerable;
        newProperties.doesNotChargeSuper = doesNotChargeSuper;
        newProperties.ignoreWeightOnKnockback = ignoreWeightOnKnockback;
        newProperties.snapToHitbox = snapToHitbox;
        newProperties.snapToLocalPoint = snapToLocalPoint;
        newProperties.forceTerrain = forceTerrain;
        newProperties.ignoreDeathFrames = ignoreDeathFrames;
        newProperties.flatDmg = flatDmg;
        newProperties.firePoints = firePoints;
        newProperties.maxFirePoints = maxFirePoints;
        newProperties.poisonPoints = poisonPoints;
        newProperties.maxPoisonPoints = maxPoisonPoints;
        newProperties.infect = infect;
        newProperties.shockChance = shockChance;
        newProperties.EMP = EMP;
        newProperties.icePoints = icePoints;
        newProperties.slowRate = slowRate;
        newProperties.slowDuration = slowDuration;
        newProperties.stunDuration = stunDuration;
        newProperties.rootedDuration = rootedDuration;
        newProperties.confuseDuration = confuseDuration;
        newProperties.destroyTerrain = destroyTerrain;
        newProperties.cleanTerrain = cleanTerrain;
        newProperties.cannotHitGrabbed = cannotHitGrabbed;
        newProperties.cannotHitTumble = cannotHitTumble;
    }
}
