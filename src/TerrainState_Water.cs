/// <summary>
/// Keeps a tile soaked: entering places the water effect and turns on the shared terrain hitbox,
/// and UpdateState pulses it 2 frames on and 28 off until 4 seconds of summed deltaTime pass, then
/// returns the tile to normal. TakeDamage decides what the water reacts with. Fire and poison
/// request an interaction effect from the effects pool when one exists, then clear the tile.
/// Electric adds a conduction effect and electrifies the tile, ice freezes it, and water or dark
/// attacks pass their properties on. Every transition, including back into water, removes the
/// current effect and calls the target state's ResetState through the manager.
/// </summary>
public class TerrainState_Water : ITerrainState
{
    TerrainStateManager stateManager;
    int frameCounter = 0;
    float timeCounter = 0;
    /// <summary>
    /// With framesSoaking, sets the pulse: the hitbox is live for 2 of every 30 update calls.
    /// </summary>
    int framesToSoakHitbox = 28;
    int framesSoaking = 2;
    bool soaking = true;
    /// <summary>
    /// The shortest of the timed states here: 4 seconds, against electric's 7 and poison's 5.
    /// </summary>
    float totalDuration = 4f;
    public TerrainState_Water(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;    
    }

    /// <summary>
    /// Restarts the 4 seconds in the on phase. ToWaterState calls this after RemoveEffect, so a
    /// repeated soak removes the current effect before placing a new one.
    /// </summary>
    public void ResetState()
    {
        timeCounter = 0;
        soaking = true;
        frameCounter = 0;
        stateManager.terrainHitbox.gameObject.SetActive(true);
        stateManager.terrainState = TerrainStates.water;
        stateManager.terrainHitbox.OnHitVfx = stateManager.onHitWater;

        TerrainSystem.instance.PlaceEffect(TerrainStates.water, stateManager.gridCoords);
    }

    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
        stateManager.terrainHitbox.damageType = damageType;
        attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
    }

    /// <summary>
    /// Turning the hitbox off is left to the normal state's ResetState, which also clears its hit
    /// flag and properties.
    /// </summary>
    public void ToNormalState()
    {
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.ApplyPostEffect(TerrainStates.water, stateManager.gridCoords);
        stateManager.currentState = stateManager.state_normal;
        stateManager.currentState.ResetState();
    }

    public void ToBurningState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_burning;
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
        stateManager.currentState = stateManager.state_poison;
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
        switch (damageType)
        {
            case Global.DamageType.normal:
                if (attackProperties.cleanTerrain)
                {
                    ToNormalState();
                }
                break;
            // The interaction effect is only requested when an EffectsPool instance exists; the
            // tile returns to normal either way.
            case Global.DamageType.fire:
                if(EffectsPool.instance != null)
                {
                    EffectsPool.instance.GetInteractionSteamEffect(stateManager.transform);
                }
                ToNormalState();
                break;
            case Global.DamageType.electric:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                // SetHitbox, called right after, is given the copied properties, so the hitbox
                // keeps its own copy rather than the shared instance.
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                SetHitbox(Global.DamageType.electric, stateManager.terrainHitbox.attackProperties);
                
                // The water effect is removed before the conduction effect is placed at the same
                // coordinates. ToElectricState then calls RemoveEffect again before the electric
                // state places its own effect.
                TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
                // GetComponentInChildren returns null when the placed object has no Hitbox, hence
                // the check. Only its faction is set, not its damage type or properties.
                Hitbox newConductHitbox = TerrainSystem.instance.PlaceEffect(TerrainStates.conductElect, stateManager.gridCoords).GetComponentInChildren<Hitbox>();
                if(newConductHitbox != null)
                {
                    newConductHitbox.faction = factionSource;
                }
                ToElectricState();
                break;
            case Global.DamageType.water:
                // A new water attack takes over the tile's faction and properties and restarts the
                // soak.
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(damageType, attackProperties);
                ToWaterState();
                break;
            case Global.DamageType.ice:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                SetHitbox(Global.DamageType.ice, stateManager.terrainHitbox.attackProperties);
                ToIceState();
                break;
            case Global.DamageType.poison:
                if(EffectsPool.instance != null)
                {
                    EffectsPool.instance.GetInteractionSteamEffect(stateManager.transform);
                }
                ToNormalState();
                break;
            case Global.DamageType.dark:
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(Global.DamageType.dark, attackProperties);
                ToDarkState();
                break;
        }
    }

       public void UpdateState(float deltaTime)
    {
        timeCounter += deltaTime;
        frameCounter += 1;
        // From a reset the hitbox is on for 2 calls: frameCounter reaches 2, the hitbox turns off
        // and the count restarts; 28 calls later it turns back on.
        if(soaking)
        {     

            if(frameCounter >= framesSoaking)
            {
                frameCounter = 0;

                stateManager.terrainHitbox.gameObject.SetActive(false);
                soaking = false;
            }
        }
        else
        {
            if(frameCounter >= framesToSoakHitbox)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(true);

                soaking = true;

            }
        }
        // At 60 updates per second, 4 seconds is 240 frames, or 8 full 30 frame cycles, so about 8
        // on phases.
        if(timeCounter >= totalDuration)
        {
            ToNormalState();
        }
    }
}
