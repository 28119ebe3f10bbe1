/*
 * Dark state of a terrain tile. It toggles the tile's hitbox every 2 physics ticks for 10 seconds,
 * then returns the tile to normal. Only dark damage affects it, restarting the state with the new
 * attacker's faction and properties.
 */
using UnityEngine;

public class TerrainState_Dark : ITerrainState
{
    TerrainStateManager stateManager;
    int frameCounter = 0;
    float timeCounter = 0;
    /// <summary>
    /// Two ticks on and two off make a 4-tick cycle; at a 0.02 s step that is 0.08 s, or 125 cycles
    /// over the 10 s duration.
    /// </summary>
    int framesToActivate = 2;
    int framesToDeactivate = 2;
    bool darking = true;
    float totalDuration = 10f;

    public TerrainState_Dark(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;
    }
    /// <summary>
    /// Entry restarts the duration with the hitbox on, sets the dark hit visuals and places the
    /// dark tile effect.
    /// </summary>
    public void ResetState()
    {
        timeCounter = 0;
        darking = true;
        frameCounter = 0;

        stateManager.terrainHitbox.gameObject.SetActive(true);

        stateManager.terrainState = TerrainStates.dark;
        stateManager.terrainHitbox.OnHitVfx = stateManager.onHitDark;

        TerrainSystem.instance.PlaceEffect(TerrainStates.dark, stateManager.gridCoords);
    }

    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
        stateManager.terrainHitbox.damageType = damageType;
        attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);

    }

    public void ToNormalState()
    {
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.ApplyPostEffect(TerrainStates.dark, stateManager.gridCoords);
        stateManager.terrainHitbox.gameObject.SetActive(false);
        // The hitbox lets go of the attacker's properties so their flatDmg does not carry into
        // the next state.
        stateManager.terrainHitbox.attackProperties = null;

        stateManager.currentState = stateManager.state_normal;
        stateManager.currentState.ResetState();
    }
    /// <summary>
    /// These transitions are empty, so a dark tile stays dark until it times out or takes a dark
    /// hit.
    /// </summary>
    public void ToBurningState()
    {
    }
    public void ToElectricState()
    {
    }
    public void ToIceState()
    {
    }

    public void ToPoisonState()
    {
    }

    public void ToWaterState()
    {
    }

    public void ToDarkState()
    {
        stateManager.currentState.ResetState();
    }

    public void TakeDamage(Global.Factions factionSource, Global.DamageType damageType, AttackProperties attackProperties)
    {
       
        // Every other damage type, including water and fire, is ignored by this switch.
        switch (damageType)
        {
            case Global.DamageType.normal:
                
                break;
            case Global.DamageType.fire:
                break;
            case Global.DamageType.electric:
                break;
            case Global.DamageType.water:
                
                break;
            case Global.DamageType.ice:
              
                break;
            case Global.DamageType.poison:
                
                break;
            case Global.DamageType.dark:
                // A new dark hit moves the hitbox to the attacker's faction and properties, and
                // restarts the 10 s.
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

        if (darking)
        {
            // After a reset, tick 2 turns the hitbox off, tick 4 turns it back on, and so on.
            if (frameCounter >= framesToActivate)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(false);
                darking = false;
            }
        }
        else
        {
            if(frameCounter >= framesToDeactivate)
            {
                frameCounter = 0;
                stateManager.terrainHitbox.gameObject.SetActive(true);
                darking = true;
            }
        }


        // A timeout leads through ToNormalState, which removes the tile effect before normal takes
        // over.
        if(timeCounter >= totalDuration)
        {
            ToNormalState();
        }
    }
}
