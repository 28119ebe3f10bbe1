/*
 * Receives hits for a terrain tile and passes them unchanged to the TerrainStateManager found on a
 * parent in Awake; the terrain states rewrite its faction.
 */
using UnityEngine;

public class TerrainHurtbox : MonoBehaviour
{
    TerrainStateManager terrainStateManager;

    public Global.Factions faction;

    void Awake()
    {
        terrainStateManager = this.GetComponentInParent<TerrainStateManager>();
    }

    public TerrainStateManager GetTerrainStateManager()
    {
        return terrainStateManager;
    }

    public void TakeDamage(Hitbox hitbox, Global.Factions factionSource, Global.DamageType damageType,AttackProperties attackProperties)
    {
        terrainStateManager.TakeDamage(hitbox, factionSource, damageType, attackProperties);
    }
}
