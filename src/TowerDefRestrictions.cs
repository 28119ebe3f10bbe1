using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton saying which towers the level allows: those in availableTowers (upgrades
/// included), or none at all when restrictedToNone is set. A dog passive can make more towers
/// available during the level.
/// </summary>
public class TowerDefRestrictions : MonoBehaviour
{
    public static TowerDefRestrictions instance;

    [Tooltip("The towers this level allows, upgrades included; any other tower is restricted")]
    public List<TowerDefTowerDatabase.Towers> availableTowers;
    [Tooltip("The level allows no tower at all")]
    public bool restrictedToNone;

    /// <summary>
    /// True while availableTowers lists no tower.
    /// </summary>
    public bool empty => availableTowers.Count == 0;
    /// <summary>
    /// Set once SetTowersAvailable has added a tower, so the build menu works its options out again.
    /// </summary>
    public bool turretsChanged;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// True when the tower may not be built here. Towers.none is never allowed.
    /// </summary>
    public bool CheckTowerRestriction(TowerDefTowerDatabase.Towers towerId)
    {
        if (restrictedToNone || towerId == TowerDefTowerDatabase.Towers.none)
        {
            return true;
        }
        return !availableTowers.Contains(towerId);
    }

    /// <summary>
    /// True when the level allows no tower at all.
    /// </summary>
    public bool CheckAvailableEmpty()
    {
        return restrictedToNone || empty;
    }

    /// <summary>
    /// Adds the towers not yet allowed to availableTowers.
    /// </summary>
    public void SetTowersAvailable(TowerDefTowerDatabase.Towers[] towers)
    {
        for (int i = 0; i < towers.Length; i++)
        {
            if (towers[i] != TowerDefTowerDatabase.Towers.none && !availableTowers.Contains(towers[i]))
            {
                availableTowers.Add(towers[i]);
                turretsChanged = true;
            }
        }
    }
}
