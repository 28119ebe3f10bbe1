/// <summary>
/// Holds a tile in a passive ice state: ResetState, SetHitbox, TakeDamage and UpdateState do
/// nothing, so ice has no timer and ignores all damage. The tile leaves this state only when other
/// code calls one of the transition methods directly.
/// </summary>
public class TerrainState_Ice : ITerrainState
{
    TerrainStateManager stateManager;
    public TerrainState_Ice(TerrainStateManager stateManager)
    {
        this.stateManager = stateManager;
    }

    public void ResetState()
    {
    }

    public void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties)
    {
    }

    /// <summary>
    /// Does not call the normal state's ResetState, so the hitbox's hit flag and attack properties
    /// are left as they were.
    /// </summary>
    public void ToNormalState()
    {
        stateManager.terrainHurtbox.faction = Global.Factions.Factionless;
        stateManager.terrainHitbox.gameObject.SetActive(false);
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

    /// <summary>
    /// Points currentState at this same object without a reset, so nothing changes.
    /// </summary>
    public void ToIceState()
    {
        stateManager.currentState = stateManager.state_ice;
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
    public void ToDarkState()
    {
        // The only transition here that removes the tile's effect before switching.
        TerrainSystem.instance.RemoveEffect(stateManager.gridCoords);
        stateManager.currentState = stateManager.state_dark;
        stateManager.currentState.ResetState();
    }

    public void TakeDamage(Global.Factions factionSource, Global.DamageType damageType, AttackProperties attackProperties)
    {
        
    }

    public void UpdateState(float deltaTime)
    {
    }
}
