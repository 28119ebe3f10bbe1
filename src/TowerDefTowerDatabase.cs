using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the tower catalogue as the inspector fills it ("towers"). Prices and
/// energy maintenance are read from each record's tower prefab, so the prefab's scrapCost and
/// energyUse are the single source of both. A tower id no record holds gives null objects, "" for
/// texts, 0 for costs and an empty upgrade list.
/// </summary>
public class TowerDefTowerDatabase : MonoBehaviour
{
    /// <summary>
    /// Tower ids. The inspector data (records, prefabs, grids, restrictions) stores them by
    /// number; the code names only the sentinels. none (also spelled None) is no tower and
    /// empty marks a grid spot without a tower.
    /// </summary>
    public enum Towers
    {
        none,
        None = none,
        empty,
    }

    public enum TowerType
    {
        attack,
        wall,
        trap,
        battery,
        support,
    }

    public static TowerDefTowerDatabase instance;

    public List<TowerData> towers;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    /// <summary>
    /// The first record with this id, or null when none holds it (callers test for null).
    /// </summary>
    public TowerData GetTowerData(Towers towerId)
    {
        for (int i = 0; i < towers.Count; i++)
        {
            if (towers[i].towerId == towerId)
            {
                return towers[i];
            }
        }
        return null;
    }

    public int GetTowerScrapPrice(Towers towerId)
    {
        ActorTowerBehaviour tower = GetTowerObject(towerId);
        return tower != null ? tower.scrapCost : 0;
    }

    public int GetTowerEnergyMaintenanceCost(Towers towerId)
    {
        ActorTowerBehaviour tower = GetTowerObject(towerId);
        return tower != null ? tower.energyUse : 0;
    }

    /// <summary>
    /// The record's own list of the towers this one can be upgraded to; an empty list when the id
    /// is unknown or the record lists none (a maxed-out tower).
    /// </summary>
    public List<Towers> GetTowerUpgrades(Towers towerId)
    {
        TowerData data = GetTowerData(towerId);
        if (data == null)
        {
            return new List<Towers>();
        }
        return data.upgrades;
    }

    public ActorTowerBehaviour GetTowerObject(Towers towerId)
    {
        TowerData data = GetTowerData(towerId);
        return data != null ? data.towerObject : null;
    }

    /// <summary>
    /// The description's TextDatabase ID, "" for an unknown id.
    /// </summary>
    public string GetTowerDescription(Towers towerId)
    {
        TowerData data = GetTowerData(towerId);
        return data != null ? data.towerDescription : "";
    }

    public Sprite GetTowerIcon(Towers towerId)
    {
        TowerData data = GetTowerData(towerId);
        return data != null ? data.towerIcon : null;
    }

    /// <summary>
    /// The name's TextDatabase ID, "" for an unknown id (TextDatabase.GetText turns "" into "").
    /// </summary>
    public string GetTowerName(Towers towerId)
    {
        TowerData data = GetTowerData(towerId);
        return data != null ? data.displayName : "";
    }

    /// <summary>
    /// The record's type; an unknown id reads as the first type, attack.
    /// </summary>
    public TowerType GetTowerType(Towers towerId)
    {
        TowerData data = GetTowerData(towerId);
        return data != null ? data.type : TowerType.attack;
    }
}
