/// <summary>
/// Keeps a tile poisoned: entering places the poison effect and turns on the shared terrain hitbox,
/// and UpdateState pulses it 2 frames on and 28 off until 5 seconds of summed deltaTime pass, then
/// returns the tile to normal. TakeDamage routes damage types to transitions. Fire does not burn
/// the tile; it sets off an explosion effect and leaves the tile normal. Electric damage is
/// ignored. Every transition out removes the poison effect, and all except ToNormalState then call
/// the new state's ResetState.
/// </summary>
public class TerrainState_Poison : ITerrainState
{
    TerrainStateManager stateManager;
    int frameCounter = 0;
    float timeCounter = 0;
    /// <summary>
    /// With framesPoison, sets the pulse: the hitbox is live for 2 of every 30 update calls,
    /// counted in calls rather than seconds.
    /// </summary>
    int framesToPoisonHitbox = 28;
    int framesPoison = 2;
    bool poison = true;
    float totalDuration = 5f;
    public TerrainState_Poison(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;

    }

    /// <summary>
    /// Doubles as a refresh: re-poisoning restarts the 5 seconds, begins in the on phase and places
    /// the poison effect again.
    /// </summary>
    public void ResetState()
    {
        timeCounter = 0;
        poison = true;
        frameCounter = 0;
        stateManager.terrainHitbox.gameObject.SetActive(true);
        stateManager.terrainState = TerrainStates.poison;
        stateManager.terrainHitbox.OnHitVfx = stateManager.onHitPoison;
        
        TerrainSystem.instance.PlaceEffect(TerrainStates.poison, stateManager.gridCoords);
    }

    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
        stateManager.terrainHitbox.damageType = damageType;
        attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
    }

    /// <summary>
    /// Unlike the electric and water states, this does not call the normal state's ResetState. The
    /// hitbox's hit flag and attack properties stay as this state left them, and only the hitbox is
    /// switched off here.
    /// </summary>
    public void ToNormalState()
    {

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.ApplyPostEffect(TerrainStates.poison, stateManager.gridCoords);

        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        stateManager.terrainHitbox.gameObject.SetActive(false);
        stateManager.currentState = stateManager.state_normal;
    }

    /// <summary>
    /// Fire on poison swaps the poison effect for an explosion effect and moves the tile to normal,
    /// not burning. The normal state is reset, so its hitbox is off and its properties are cleared.
    /// </summary>
    public void ToBurningState()
    {
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.PlaceEffect(TerrainStates.explosion, stateManager.gridCoords);
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        stateManager.terrainHitbox.gameObject.SetActive(false);
        stateManager.currentState = stateManager.state_normal;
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
    /// Water, poison and dark pass the attacker's faction and properties on to the next state. Fire
    /// and ice convert the tile without touching the hitbox fields.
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
                ToBurningState();
                break;
            case Global.DamageType.electric:
                //electric hitboxes do not interact with Poison terrain
                break;
            case Global.DamageType.water:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToWaterState();
                break;
            // Freezes the tile with whatever properties the hitbox already holds.
            case Global.DamageType.ice:
                ToIceState();
                break;
            case Global.DamageType.poison:
                stateManager.terrainHitbox.faction = factionSource;
                // SetHitbox stores a copy, and CopyProperties replaces it with another copy.
                SetHitbox(damageType, attackProperties);                
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToPoisonState();
                break;
            // Dark takes the attacker's faction and properties and hands off to the dark state.
            case Global.DamageType.dark:
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(damageType, attackProperties);
                ToDarkState();
                break;
        }
    }

    /// <summary>
    /// After a reset the hitbox is on. The second call brings frameCounter to 2, turns the hitbox
    /// off and restarts the count, and the 28th call after that turns it back on.
    /// </summary>
    public void UpdateState(float deltaTime)
    {
        timeCounter += deltaTime;
        frameCounter += 1;


        if(poison)
        {
            if(frameCounter >= framesPoison)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(false);
                poison = false;
            }
        }
        else
        {
            if(frameCounter >= framesToPoisonHitbox)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(true);
                poison = true;

            }
        }

        // Ends on the first call where summed time reaches 5 seconds; the pulse step above still
        // runs on that call.
        if(timeCounter >= totalDuration)
        {
            ToNormalState();
        }
    }

}
