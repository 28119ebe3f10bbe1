/// <summary>
/// One smoke level of EffectTurretDamage: below damageBelowPercent of its max HP (0 to 1) the turret
/// emits particleAmount particles a second.
/// </summary>
[System.Serializable]
public class DamageThreshold
{
    public float damageBelowPercent;
    public int particleAmount;
}
