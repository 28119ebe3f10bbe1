/// <summary>
/// Runs a rooting trap on a tile. ResetState arms the shared terrain hitbox with hit stun, a 2
/// second rootedDuration, EMP, snapping and the Rooted status. It also places a root effect whose
/// duration, if above 0, replaces the 5 second total. While nothing is caught, UpdateState pulses
/// the hitbox 2 frames on and 10 off. Once the hitbox reports a hit, it activates the effect, keeps
/// the hitbox off and counts the 2 second root. When the root ends, or the total time runs out with
/// nothing caught, the effect is reseeded, destroyed and unparented, and the tile returns to
/// normal. ClearState undoes the arming and runs before most transitions out.
/// </summary>
public class TerrainState_Root : ITerrainState
{
    TerrainStateManager stateManager;
    int frameCounter = 0;
    float timeCounter = 0;
    /// <summary>
    /// Placed by ResetState and kept across refreshes, so a second ResetState reuses it; set to
    /// null only when a root completes.
    /// </summary>
    TerrainEffect_Rooted effect;
    /// <summary>
    /// True from the update that sees the hitbox's hit flag until rootDurationCounter passes
    /// rootDuration.
    /// </summary>
    bool rooted = false;
    float rootDurationCounter = 0f;

    /// <summary>
    /// Pulse while waiting: on for 2 update calls, off for 10, a 12 frame cycle.
    /// </summary>
    int framesToRootHitbox = 10;
    int framesRooting = 2;
    bool rooting = true;

    /// <summary>
    /// Overwritten by the placed effect's duration when that is above 0 and not restored
    /// afterwards, so the new value also holds for later visits to this state.
    /// </summary>
    float totalDuration = 5f;
    /// <summary>
    /// Seconds a caught target stays rooted; compared with &gt;, so a counter of exactly 2.0 runs
    /// one more update.
    /// </summary>
    float rootDuration = 2f;

    public TerrainState_Root(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;

    }

    /// <summary>
    /// rooting is not reset here. If a refresh lands in the off phase, the hitbox switched on below
    /// stays on through that phase before the pulse resumes.
    /// </summary>
    public void ResetState()
    {
        timeCounter = 0;
        frameCounter = 0;

        

        stateManager.terrainHitbox.gameObject.SetActive(true);
        stateManager.terrainHitbox.hitStun = 15;
        // These fields are set on the hitbox's existing attackProperties object. Properties
        // written in before this call are kept, and only these fields change.
        stateManager.terrainHitbox.attackProperties.rootedDuration = 2f;
        stateManager.terrainHitbox.attackProperties.EMP = true;
        stateManager.terrainHitbox.attackProperties.snapToHitbox = true;
        // Cleared first so repeated resets leave Rooted in the list once.
        stateManager.terrainHitbox.statusEffects.Clear();
        stateManager.terrainHitbox.statusEffects.Add(Global.StatusEffects.Rooted);
        stateManager.terrainHitbox.OnHitVfx = stateManager.onHitRooted;
        stateManager.terrainState = TerrainStates.root;

        rootDurationCounter = 0;
        rooted = false;

        //place rooted effect
        if(effect == null)
        {
            // Only placed when no effect is held. A refresh from ToRootedState or a rooting normal
            // hit reuses the existing effect and keeps the current totalDuration.
            effect = TerrainSystem.instance.PlaceEffect(TerrainStates.root, stateManager.gridCoords).GetComponent<TerrainEffect_Rooted>();

            if(effect.duration > 0)
            {
                totalDuration = effect.duration;
            }

        }

    }

    /// <summary>
    /// Reverses the arming done by ResetState. The fire, electric and ice cases of TakeDamage copy
    /// attack properties before their transition, so this zeroes the copied rootedDuration,
    /// snapToHitbox and EMP.
    /// </summary>
    void ClearState()
    {
        stateManager.terrainHitbox.gameObject.SetActive(false);
        stateManager.terrainHitbox.hitStun = 0;
        stateManager.terrainHitbox.attackProperties.rootedDuration = 0;
        stateManager.terrainHitbox.attackProperties.snapToHitbox = false;
        stateManager.terrainHitbox.attackProperties.EMP = false;
        stateManager.terrainHitbox.statusEffects.Clear();
    }

    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
        stateManager.terrainHitbox.damageType = damageType;
        attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
    }

    public void ToNormalState()
    {
        ClearState();

        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        TerrainSystem.instance.ApplyPostEffect(TerrainStates.root, stateManager.gridCoords);

        stateManager.terrainHitbox.gameObject.SetActive(false);

        stateManager.currentState = stateManager.state_normal;
        stateManager.currentState.ResetState();
    }

    public void ToBurningState()
    {
        ClearState();
        
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_burning;
        stateManager.currentState.ResetState();
        
    }

    public void ToElectricState()
    {
        ClearState();

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_electric;
        stateManager.currentState.ResetState();
    }

    public void ToIceState()
    {
        ClearState();

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_ice;
        stateManager.currentState.ResetState();
    }

    public void ToPoisonState()
    {
        ClearState();

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_poison;
        stateManager.currentState.ResetState();
    }

    public void ToWaterState()
    {
        ClearState();

        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);        
        stateManager.currentState = stateManager.state_water;
        stateManager.currentState.ResetState();
    }
    public void ToRootedState() //rooted can't be applied to itself
    {
        stateManager.currentState.ResetState();
    }
    /// <summary>
    /// Leaves without ClearState, so hitStun and the Rooted entry in statusEffects are not cleared
    /// here.
    /// </summary>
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
            // A rooting normal hit before anything is caught restarts the timer and re-arms the
            // hitbox, keeping the existing effect. If the same attack also has cleanTerrain, the
            // tile is then cleared to normal anyway.
            case Global.DamageType.normal:
            if(!rooted && attackProperties.rootedDuration > 0)
            {
                ResetState();
            }
            if (attackProperties.cleanTerrain)
            {
                ToNormalState();
            }
            break;
            case Global.DamageType.fire:
                stateManager.terrainHitbox.faction = factionSource;
                SetHitbox(damageType, attackProperties);
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToBurningState();
                break;
            case Global.DamageType.electric:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToElectricState();
                break;
            // Water and poison leave a rooted tile unchanged.
            case Global.DamageType.water:
                break;
            case Global.DamageType.ice:
                stateManager.terrainHitbox.faction = factionSource;
                stateManager.terrainHitbox.damageType = damageType;
                attackProperties.CopyProperties(out stateManager.terrainHitbox.attackProperties);
                ToIceState();
                break;
            case Global.DamageType.poison:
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

        //has been hit and not rooted
        if(!rooted && stateManager.terrainHitbox.hit)
        {

            //do rooting animation here
            if(effect != null)
            {
                effect.Activate();
            }
            
            rooted = true;
        }

        // While rooted, the hitbox is forced off every update and the pulse counter is held at 0,
        // so the pulse below cannot turn it back on.
        if(rooted)
        {
            rootDurationCounter += deltaTime;
            frameCounter = 0;
            stateManager.terrainHitbox.gameObject.SetActive(false);
        }

        if(!rooted)
        {
            if(rooting)
            {
                if(frameCounter >= framesRooting)
                {
                    frameCounter = 0;
                    stateManager.terrainHitbox.gameObject.SetActive(false);
                    rooting = false;
                }
            }
            else
            {
                if(frameCounter >= framesToRootHitbox)
                {
                    frameCounter = 0;
                    stateManager.terrainHitbox.gameObject.SetActive(true);
                    rooting = true;

                }
            }
        }

        // Expiry is suppressed while rooted, so a root that starts near the end runs its full 2
        // seconds past totalDuration: caught at 4.5 of 5 seconds, the state ends just after 6.5.
        if(timeCounter >= totalDuration && !rooted)
        {
            //unparent vfx
            effect.Reseed();
            effect.DestroySelf();
            TerrainSystem.instance.UnparentEffect(stateManager.gridCoords);
            ToNormalState();
        }
        // Ends the state as soon as the root completes, whatever time remains: caught at 1.0
        // seconds, the tile returns to normal just after 3.0.
        if(rooted && rootDurationCounter > rootDuration)
        {
            rooted = false;
            //unparent vfx
            effect.Reseed();
            effect.DestroySelf();
            TerrainSystem.instance.UnparentEffect(stateManager.gridCoords);
            // Cleared so the next ResetState places a fresh root effect.
            effect = null;
            //end state
            timeCounter = totalDuration;
            ToNormalState();
        }
    }

}
