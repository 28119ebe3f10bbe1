/*
 * Represents untouched ground: it has no timer and no pulsing hitbox of its own, and TakeDamage
 * decides whether an attack converts it into another terrain state. Before each conversion it
 * writes the attacker's faction, damage type and attack properties into the manager's shared
 * terrain hitbox. The entered state's ResetState can then turn that hitbox on already configured.
 * Other states return here through ToNormalState, and some of them call ResetState to switch the
 * hitbox off and wipe its hit flag and properties.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
public class TerrainState_Normal : ITerrainState
{
    TerrainStateManager stateManager;
    public TerrainState_Normal(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;
    }
    /// <summary>
    /// Replacing attackProperties with a new instance drops whatever the previous state or attacker
    /// wrote in. Clearing hit matters because the root state reads this flag to detect a catch. The
    /// hitbox faction is not touched here.
    /// </summary>
    public void ResetState()
    {

        stateManager.terrainHitbox.gameObject.SetActive(false);
        stateManager.terrainHitbox.hit = false;
        stateManager.terrainHitbox.attackProperties = new AttackProperties();
        
        stateManager.terrainState = TerrainStates.normal;
    }

    /// <summary>
    /// Does nothing; TakeDamage writes the hitbox fields directly instead.
    /// </summary>
    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
        
    }
    

    /// <summary>
    /// Stays normal without a reset, so the hitbox is left as it is.
    /// </summary>
    public void ToNormalState()
    {
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        stateManager.currentState = stateManager.state_normal;
    }

    public void ToBurningState()
    {
        stateManager.currentState = stateManager.state_burning;
        stateManager.currentState.ResetState();
    }

    public void ToElectricState()
    {
        stateManager.currentState = stateManager.state_electric;
        stateManager.currentState.ResetState();
    }

    public void ToIceState()
    {
        stateManager.currentState = stateManager.state_ice;
        stateManager.currentState.ResetState();
    }

    public void ToPoisonState()
    {
        stateManager.currentState = stateManager.state_poison;
        stateManager.currentState.ResetState();
    }

    public void ToWaterState()
    {
        stateManager.currentState = stateManager.state_water;
        stateManager.currentState.ResetState();
    }

    public void ToRootedState()
    {
        stateManager.currentState = stateManager.state_rooted;
        stateManager.currentState.ResetState();
    }

    public void ToDarkState()
    {
        stateManager.currentState = stateManager.state_dark;
        stateManager.currentState.ResetState();
    }

    /// <summary>
    /// Normal, fire and electric damage convert the tile only when the attack has rootedDuration
    /// above 0, firePoints above 0 or forceTerrain, respectively. Water, ice, poison and dark
    /// always convert it, and any damage type without a case is ignored.
    /// </summary>
    public void TakeDamage(Global.Factions factionSource, Global.DamageType damageType, AttackProperties attackProperties)
    { 
        switch (damageType)
        {
            case Global.DamageType.normal: //terrain hitboxes will apply hitboxes as normal damage, or rooted if that's an option
                if(attackProperties.rootedDuration > 0)
                {
                    stateManager.terrainHitbox.faction = factionSource;
                    stateManager.terrainHitbox.damageType = damageType;
                    // Written before ToRootedState because the root state's ResetState then sets
                    // rootedDuration, EMP and snapToHitbox on this same hitbox attackProperties
                    // object, keeping the other copied fields.
                    attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                    ToRootedState();
                }
                break;
            case Global.DamageType.fire:
                // A fire attack with no firePoints leaves normal ground unchanged.
                if(attackProperties.firePoints > 0)
                {
                    stateManager.terrainHitbox.faction = factionSource;
                    stateManager.terrainHitbox.damageType = damageType;
                    attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                    ToBurningState();
                }
                break;
            case Global.DamageType.electric:
                // Electric attacks electrify plain ground only when forceTerrain is set; otherwise
                // they pass with no effect on the tile.
                if(attackProperties.forceTerrain)
                {
                    stateManager.terrainHitbox.faction = factionSource;
                    stateManager.terrainHitbox.damageType = damageType;
                    attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                    ToElectricState();
                }
                break;
            case Global.DamageType.water:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToWaterState();
                break;
            case Global.DamageType.ice:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToIceState();
                break;
            case Global.DamageType.poison:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToPoisonState();
                break;
            case Global.DamageType.dark:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToDarkState();
                break;
        }
        
    }

    public void UpdateState(float deltaTime)
    {
    }
}
