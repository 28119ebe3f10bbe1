/// <summary>
/// Keeps a tile electrified: entering places the electric effect and turns on the manager's shared
/// terrain hitbox, and each UpdateState call pulses that hitbox 2 frames on and 28 off until 7
/// seconds of summed deltaTime pass, when the tile returns to normal. TakeDamage maps incoming
/// damage types to transitions. Each transition out first removes this tile's effect, then swaps
/// the manager's currentState and calls the new state's ResetState. The hitbox, hurtbox, grid
/// coordinates and sibling states all belong to the manager and are shared with the other terrain
/// states.
/// </summary>
public class TerrainState_Electric : ITerrainState
{
    TerrainStateManager stateManager;
    int frameCounter = 0;
    float timeCounter = 0;
    /// <summary>
    /// With framesShocking, sets the pulse: on for 2 update calls, then off for 28, so the hitbox
    /// is live for 2 of every 30 frames; the cycle counts calls, not seconds.
    /// </summary>
    int framesToElectricHitbox = 28;
    int framesShocking = 2;
    bool shocking = true;
    /// <summary>
    /// Measured in summed deltaTime seconds, unlike the frame counts above.
    /// </summary>
    float totalDuration = 7f;
    public TerrainState_Electric(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;

    }

    /// <summary>
    /// Also serves as a refresh: both counters restart and the cycle begins in its on phase, so a
    /// re-electrified tile gets a fresh 7 seconds and an immediate shock.
    /// </summary>
    public void ResetState()
    {
        timeCounter = 0;
        shocking = true;
        frameCounter = 0;
        stateManager.terrainHitbox.gameObject.SetActive(true);
        stateManager.terrainState = TerrainStates.electric;
        stateManager.terrainHitbox.OnHitVfx = stateManager.onHItElectric;
        
        TerrainSystem.instance.PlaceEffect(TerrainStates.electric, stateManager.gridCoords);
    }

    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
        stateManager.terrainHitbox.damageType = damageType;
        attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
    }

    /// <summary>
    /// Sets the hurtbox faction to Factionless and replaces the electric effect with its post
    /// effect. It then hands off to the normal state, whose ResetState clears the hitbox's hit flag
    /// and properties.
    /// </summary>
    public void ToNormalState()
    {
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.ApplyPostEffect(TerrainStates.electric, stateManager.gridCoords);
        stateManager.terrainHitbox.gameObject.SetActive(false);
        stateManager.currentState = stateManager.state_normal;
        stateManager.currentState.ResetState();
    }

    public void ToBurningState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_burning;
        stateManager.currentState.ResetState();
        
    }

    /// <summary>
    /// Stays in this state; calling ResetState on the current state restarts the timer and pulse
    /// and places the electric effect again.
    /// </summary>
    public void ToElectricState()
    {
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
    /// <summary>
    /// Ice has no case, so ice damage leaves an electric tile unchanged, as does a normal hit
    /// without cleanTerrain.
    /// </summary>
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
            case Global.DamageType.fire:
                ToNormalState();
                break;
            case Global.DamageType.electric:
                // A new electric hit takes over the tile: the attacker's faction and properties
                // replace the current ones before the refresh.
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(damageType, attackProperties);
                ToElectricState();
                break;
            case Global.DamageType.water:
                // Water adds a conduction effect whose Hitbox, when one is found, gets the
                // attacker's faction. The terrain hitbox is then set to water damage with the
                // attacker's properties, and the tile becomes water.
                Hitbox newConductHitbox = TerrainSystem.instance.PlaceEffect(TerrainStates.conductElect, stateManager.gridCoords).GetComponentInChildren<Hitbox>();
                if(newConductHitbox != null)
                {
                    newConductHitbox.faction = factionSource;
                }

                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToWaterState();

                break;
            case Global.DamageType.poison:
                // Poison keeps the damage type electric but takes the poison attack's properties,
                // and restarts the 7 seconds.
                SetHitbox(Global.DamageType.electric, attackProperties);
                ToElectricState();
                break;
            case Global.DamageType.dark:
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(damageType, attackProperties);
                ToDarkState();
                break;
        }
    }

    public void UpdateState(float deltaTime)
    {
        timeCounter += deltaTime;
        frameCounter += 1;

        // Trace from a reset: calls 1 and 2 raise frameCounter to 2, which turns the hitbox off
        // and restarts the count; 28 calls later it turns back on.
        if(shocking)
        {
            if(frameCounter >= framesShocking)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(false);
                shocking = false;
            }
        }
        else
        {
            if(frameCounter >= framesToElectricHitbox)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(true);
                shocking = true;

            }
        }

        // Checked after the pulse step, so a call that reaches 7 seconds still toggles the hitbox
        // before the hand-off.
        if(timeCounter >= totalDuration)
        {
            ToNormalState();
        }
    }
}
