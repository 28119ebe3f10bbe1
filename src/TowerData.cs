/*
 * Serializable inspector data for one tower: its identity and level, the tower component it
 * builds, the towers it upgrades into, its display texts and images, and the level that unlocks
 * its Doggopedia entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tower of TowerDefTowerDatabase. Texts are TextDatabase IDs. Scrap price and energy
/// maintenance come from towerObject.
/// </summary>
[System.Serializable]
public class TowerData
{
    public TowerDefTowerDatabase.Towers towerId;
    public TowerDefTowerDatabase.TowerType type;
    [Tooltip("1 for a base tower, 2 and 3 for its upgrades")]
    public int towerLvl = 1;
    [Tooltip("The dog shown on the tower's radial button")]
    public DogRace assignedDog;
    public ActorTowerBehaviour towerObject;
    [Tooltip("Towers this one can be upgraded to")]
    public List<TowerDefTowerDatabase.Towers> upgrades;

    [Header("Display")]
    public string displayName;
    [TextArea]
    public string towerDescription;
    [TextArea]
    public string towerFlavorText;
    public Sprite towerIcon;
    public Sprite towerSplash;

    [Header("Doggopedia: shown once this level is visited")]
    public GameWorlds worldUnlock;
    public GameLevels levelUnlock;
}
