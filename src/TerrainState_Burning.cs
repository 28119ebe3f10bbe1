/*
 * Burning state of a terrain tile. While active, it pulses the tile's hitbox on for 2 physics
 * ticks and off for 28, until 5 seconds pass and the tile returns to normal. Incoming damage
 * decides what the fire becomes: fire relights it with the attacker's faction, water and ice put
 * it out, poison blows it up, dark replaces it, and normal clears it only with cleanTerrain.
 */
using UnityEngine;

public class TerrainState_Burning : ITerrainState
{
    TerrainStateManager stateManager;
    int frameCounter = 0;
    float timeCounter = 0;
    /// <summary>
    /// At a 0.02 s step, one 30-tick pulse lasts 0.6 s, so a full 5 s burn gives about eight
    /// pulses.
    /// </summary>
    int framesToBurnHitbox = 28;
    int framesBurning = 2;
    bool burning = true;
    float totalDuration = 5f;

    public TerrainState_Burning(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;
    }
    /// <summary>
    /// Entering or relighting restarts the duration and the pulse with the hitbox on, sets the fire
    /// hit visuals and places the burning tile effect.
    /// </summary>
    public void ResetState()
    {
        timeCounter = 0;
        burning = true;
        frameCounter = 0;

        stateManager.terrainHitbox.gameObject.SetActive(true);

        stateManager.terrainState = TerrainStates.burning;

        stateManager.terrainHitbox.OnHitVfx = stateManager.onHitBurning;

        TerrainSystem.instance.PlaceEffect(TerrainStates.burning, stateManager.gridCoords);
    }

    public void SetHitbox(Global.DamageType damageType,AttackProperties attackProperties)
    {
        stateManager.terrainHitbox.damageType = damageType;
        attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
        
    }

    public void ToNormalState()
    {
        // Going out clears the hurtbox faction, removes the tile effect, applies the burning post
        // effect and turns the hitbox off before the normal state takes over.
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.ApplyPostEffect(TerrainStates.burning, stateManager.gridCoords);

        stateManager.terrainHitbox.gameObject.SetActive(false);

        stateManager.currentState = stateManager.state_normal;
        stateManager.currentState.ResetState();
    }
    /// <summary>
    /// Already burning, so this only restarts the current state through ResetState.
    /// </summary>
    public void ToBurningState()
    {
        stateManager.currentState.ResetState();
    }
    public void ToElectricState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);

        stateManager.currentState = stateManager.state_electric;
        stateManager.currentState.ResetState();
    }
    public void ToIceState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);

        stateManager.currentState = stateManager.state_ice;
        stateManager.currentState.ResetState();

    }

    public void ToPoisonState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        // Poison does not make a poison tile here: the fire is replaced by an explosion effect and
        // the tile goes back to normal.
        TerrainSystem.instance.PlaceEffect(TerrainStates.explosion, stateManager.gridCoords);
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        stateManager.terrainHitbox.gameObject.SetActive(false);
        stateManager.currentState = stateManager.state_normal;
        stateManager.currentState.ResetState();
    }

    public void ToWaterState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);

        stateManager.currentState = stateManager.state_water;
        stateManager.currentState.ResetState();
    }

    public void ToDarkState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);

        stateManager.currentState = stateManager.state_dark;
        stateManager.currentState.ResetState();

    }

    public void TakeDamage(Global.Factions factionSource, Global.DamageType damageType, AttackProperties attackProperties)
    {
        // Electric and siege hits leave the fire untouched.
        switch (damageType)
        {
            case Global.DamageType.normal:
                if (attackProperties.cleanTerrain)
                {
                    ToNormalState();
                }
                break;
            case Global.DamageType.fire:
                // The tile's hitbox takes the attacker's faction and fire properties, so later
                // pulses carry them.
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(Global.DamageType.fire, attackProperties);
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToBurningState();
                break;
            case Global.DamageType.electric:
                break;
            case Global.DamageType.water:
                if (EffectsPool.instance != null)
                {
                    // Water makes a steam effect when the pool exists, then puts out the fire.
                    EffectsPool.instance.GetInteractionSteamEffect(stateManager.transform);
                }
                ToNormalState();
                break;
            case Global.DamageType.ice:
                ToNormalState();
                break;
            case Global.DamageType.poison:
                ToPoisonState();
                break;
            case Global.DamageType.dark:
                // Dark takes over, carrying the attacker's faction and properties in the shared
                // hitbox.
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(Global.DamageType.dark, attackProperties);
                ToDarkState();
                break;
            case Global.DamageType.siege:
                break;
        }

        
    }

    public void UpdateState(float deltaTime)
    {
        timeCounter += deltaTime;
        frameCounter++;

        if (burning)
        {
            // Trace after a reset: tick 1 counts 1, and tick 2 reaches framesBurning, so the
            // hitbox turns off. Ticks 3 to 30 then count to 28 and turn it back on.
            if (frameCounter >= framesBurning)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(false);
                burning = false;
            }
        }
        else
        {
            if(frameCounter >= framesToBurnHitbox)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(true);
                burning = true;
            }
        }
        

        // The duration counts seconds from fixedDeltaTime, independent of the pulse counter.
        if(timeCounter >= totalDuration)
        {
            ToNormalState();
        }
    }
}
