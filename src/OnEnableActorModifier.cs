/*
 * On enable, copies each configured stat, resistance and flinch threshold onto the referenced
 * Actor, skipping any field left at zero. Nothing happens when no Actor is assigned.
 */
using UnityEngine;

public class OnEnableActorModifier: MonoBehaviour
{
    public Actor actorToModify;

    [Header("Main Stats")]
    public float MaxHP;
    public float HP;
    public float HP5;
    public float MaxSTA;
    public float STA;
    public float STA1;
    [Header("Secondary Stats")]
    [Range(0.5f, 2.5f)]
    public float weight = 1f;

    [Header("Resistenaces")]
    public float resistance_physical;
    public float resistance_fire;
    public float resistance_electric;
    public float resistance_water;
    public float resistance_ice;
    public float resistance_poison;

    public float damage_unflinchingThreshold;


    void OnEnable()
    {
        if (actorToModify != null)
        {
            // Zero means leave unchanged, so this component cannot set any value to exactly zero.
            // For example, HP set to 0 keeps the Actor's current HP.
            if (MaxHP != 0)
            {
                // MaxHP is written before HP. When both are set, the Actor receives the new
                // maximum first and the new current value after it.
                actorToModify.MaxHP = MaxHP;
            }
            if (HP != 0)
            {
                actorToModify.HP = HP;
            }
            if (HP5 != 0)
            {
                actorToModify.HP5 = HP5;
            }
            if (MaxSTA != 0)
            {
                actorToModify.MaxSTA = MaxSTA;
            }
            if (STA != 0)
            {
                actorToModify.STA = STA;
            }
            if (STA1 != 0)
            {
                actorToModify.STA1 = STA1;
            }
            // weight defaults to 1 and the inspector range keeps it between 0.5 and 2.5. As a
            // result it is normally always applied, replacing the Actor's weight even when left at
            // the default.
            if (weight != 0)
            {
                actorToModify.weight = weight;
            }
            if (resistance_physical != 0)
            {
                actorToModify.resistance_physical = resistance_physical;
            }
            if (resistance_fire != 0)
            {
                actorToModify.resistance_fire = resistance_fire;
            }
            if (resistance_electric != 0)
            {
                actorToModify.resistance_electric = resistance_electric;
            }
            if (resistance_water != 0)
            {
                actorToModify.resistance_water = resistance_water;
            }
            if (resistance_ice != 0)
            {
                actorToModify.resistance_ice = resistance_ice;
            }
            if (resistance_poison != 0)
            {
                actorToModify.resistance_poison = resistance_poison;
            }
            if (damage_unflinchingThreshold != 0)
            {
                actorToModify.damage_unflinchingThreshold = damage_unflinchingThreshold;
            }
        }
    }
}
