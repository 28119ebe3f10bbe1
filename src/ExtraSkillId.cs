/*
 * Identifies extra skills; None aliases none, both being value 0.
 */
using UnityEngine;

public enum ExtraSkillId
{
    none,
    repairTurret,
    scavenge,
    summonTurret,
    overcharge,
    None = none,
}
