using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Scene singleton holding the enemies as the inspector fills "enemies", one record per world and
/// enemy type. A pair no record holds gives null (UINewEnemy tests for it); an unknown key gives a
/// null reference (the debug console then reports "Enemy not found.").
/// </summary>
public class EnemiesDatabase : MonoBehaviour
{
    public static EnemiesDatabase instance;

    public List<EnemyRecord> enemies;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public EnemyRecord GetEnemyRecord(GameWorlds world, EnemyType enemy)
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].world == world && enemies[i].enemy == enemy)
            {
                return enemies[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The addressable prefab of the first record whose enemy type is named key (case ignored,
    /// e.g. "basic1"), or null.
    /// </summary>
    public AssetReference GetEnemyObject(string key)
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (string.Equals(enemies[i].enemy.ToString(), key, System.StringComparison.OrdinalIgnoreCase))
            {
                return enemies[i].enemyObject;
            }
        }
        return null;
    }
}
