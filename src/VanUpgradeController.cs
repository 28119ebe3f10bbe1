using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton with the van's upgrade levels (0 to maxLevel per category) and their
/// effects. Levels are bought with stars: upgrade_cost[n] buys level n + 1. InstanceReset puts a
/// fresh copy of the prefab in place for each run; the levels come from the slot in use.
/// </summary>
public class VanUpgradeController : MonoBehaviour
{
    public static VanUpgradeController instance;

    [Header("Levels")]
    public int upgrade_vanLife;
    public int upgrade_buildEfficiency;
    public int upgrade_scrapLuck;
    public int upgrade_offense;
    public int upgrade_defense;
    public int upgrade_utility;

    [Header("Costs")]
    public float maxLevel = 3;
    public List<int> upgrade_cost;
    /// <summary>
    /// Requirements for the second and third level tiers.
    /// </summary>
    public int level2UnlockRequirement;
    public int level3UnlockRequirement;

    [Header("Effects per level")]
    [Tooltip("Share of the initial scrap added at the start of a level")]
    public float buildEfficiencyPerLevel = 0.1f;
    [Tooltip("Share added to each scrap bunch")]
    public float scrapLuckAdditionalPerLevel = 0.1f;
    [Tooltip("Chance that a scrap drop is doubled")]
    public float scrapLuckDoubleChancePerLevel = 0.05f;
    [Tooltip("Share added to the chance of a treat drop")]
    public float scrapLuckTreatChancePerLevel = 0.25f;

    [Header("Details (in VanUpgradeCategories order)")]
    public List<VanUpgradeRecord> upgradeDetails;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            if (GameSaveDataController.instance.loaded)
            {
                LoadVanUpgrades();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #region Saving
    /// <summary>
    /// Takes the levels of the slot in use.
    /// </summary>
    public void LoadVanUpgrades()
    {
        VanSaveData vanData = GameSaveDataController.instance.gameSaveData.vanData;
        upgrade_vanLife = vanData.vanLife;
        upgrade_buildEfficiency = vanData.buildEfficiency;
        upgrade_scrapLuck = vanData.scrapLuck;
        upgrade_offense = vanData.offense;
        upgrade_defense = vanData.defense;
        upgrade_utility = vanData.utility;
    }

    /// <summary>
    /// Puts the levels in the slot in use and writes it.
    /// </summary>
    public void SaveVanUpgrades()
    {
        VanSaveData vanData = GameSaveDataController.instance.gameSaveData.vanData;
        vanData.vanLife = upgrade_vanLife;
        vanData.buildEfficiency = upgrade_buildEfficiency;
        vanData.scrapLuck = upgrade_scrapLuck;
        vanData.offense = upgrade_offense;
        vanData.defense = upgrade_defense;
        vanData.utility = upgrade_utility;
        GameSaveDataController.instance.SaveData();
    }
    #endregion

    #region Levels
    public int GetUpgradeLevel(VanUpgradeCategories category)
    {
        switch (category)
        {
            case VanUpgradeCategories.vanLife: return upgrade_vanLife;
            case VanUpgradeCategories.buildEfficiency: return upgrade_buildEfficiency;
            case VanUpgradeCategories.scrapLuck: return upgrade_scrapLuck;
            case VanUpgradeCategories.offensive: return upgrade_offense;
            case VanUpgradeCategories.defensive: return upgrade_defense;
            case VanUpgradeCategories.utility: return upgrade_utility;
        }
        return 0;
    }

    void SetUpgradeLevel(VanUpgradeCategories category, int level)
    {
        switch (category)
        {
            case VanUpgradeCategories.vanLife: upgrade_vanLife = level; break;
            case VanUpgradeCategories.buildEfficiency: upgrade_buildEfficiency = level; break;
            case VanUpgradeCategories.scrapLuck: upgrade_scrapLuck = level; break;
            case VanUpgradeCategories.offensive: upgrade_offense = level; break;
            case VanUpgradeCategories.defensive: upgrade_defense = level; break;
            case VanUpgradeCategories.utility: upgrade_utility = level; break;
        }
    }

    /// <summary>
    /// One level more, up to maxLevel. The stars are taken by the caller.
    /// </summary>
    public void Upgrade(VanUpgradeCategories category)
    {
        int level = GetUpgradeLevel(category);
        if (level < maxLevel)
        {
            SetUpgradeLevel(category, level + 1);
        }
    }

    /// <summary>
    /// Every category back to level 0; the stars they cost are given back (the treat price is
    /// taken by the caller).
    /// </summary>
    public void ResetVanUpgrades()
    {
        int refund = 0;
        foreach (VanUpgradeCategories category in System.Enum.GetValues(typeof(VanUpgradeCategories)))
        {
            refund += GetVanComulativeUpgradeCost(0, GetUpgradeLevel(category) - 1);
            SetUpgradeLevel(category, 0);
        }

        GameSaveDataController.instance.AddStars(refund);
    }

    public int GetVanUpgradeCount()
    {
        return upgrade_vanLife + upgrade_buildEfficiency + upgrade_scrapLuck + upgrade_offense + upgrade_defense + upgrade_utility;
    }

    public float TotalLevels()
    {
        return GetVanUpgradeCount();
    }

    /// <summary>
    /// Stars to buy the level after `level`, or -1 when there is none.
    /// </summary>
    public int GetVanUpgradeCost(int level)
    {
        if (level >= maxLevel || level >= upgrade_cost.Count)
        {
            return -1;
        }
        return upgrade_cost[level];
    }

    /// <summary>
    /// Stars to buy every level from the one after `level` up to the one after `toLevel`, e.g.
    /// (0, 1) is upgrade_cost[0] + upgrade_cost[1]; 0 when toLevel is below level.
    /// </summary>
    public int GetVanComulativeUpgradeCost(int level, int toLevel)
    {
        int cost = 0;
        for (int i = level; i <= toLevel; i++)
        {
            int levelCost = GetVanUpgradeCost(i);
            if (levelCost > 0)
            {
                cost += levelCost;
            }
        }
        return cost;
    }

    /// <summary>
    /// True when some category's next level is affordable and its tier is open (levels 2 and 3
    /// open once TotalLevels reaches level2/level3UnlockRequirement).
    /// </summary>
    public bool IsAnyVanUpgradeAvailable()
    {
        int stars = GameSaveDataController.instance.GetAvailableStars();

        foreach (VanUpgradeCategories category in System.Enum.GetValues(typeof(VanUpgradeCategories)))
        {
            int level = GetUpgradeLevel(category);
            int cost = GetVanUpgradeCost(level);
            bool locked = (level == 1 && TotalLevels() < level2UnlockRequirement)
                || (level == 2 && TotalLevels() < level3UnlockRequirement);

            if (cost != -1 && cost <= stars && !locked)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The category's record from upgradeDetails, or null.
    /// </summary>
    public VanUpgradeRecord GetVanUpgradeRecord(VanUpgradeCategories category)
    {
        for (int i = 0; i < upgradeDetails.Count; i++)
        {
            if (upgradeDetails[i].category == category)
            {
                return upgradeDetails[i];
            }
        }
        return null;
    }
    #endregion

    #region Effects
    /// <summary>
    /// Share of the initial scrap added at the start of a level (0.2 turns 100 into 120).
    /// </summary>
    public float GetUpgrade_buildEfficiency()
    {
        return upgrade_buildEfficiency * buildEfficiencyPerLevel;
    }

    /// <summary>
    /// Multiplier of each scrap bunch; 1 without the upgrade.
    /// </summary>
    public float GetUpgrade_ScrapLuck_additional()
    {
        return 1 + upgrade_scrapLuck * scrapLuckAdditionalPerLevel;
    }

    /// <summary>
    /// Chance (0 to 1) that a scrap drop is doubled.
    /// </summary>
    public float GetUpgrade_ScrapLuck_doubleChance()
    {
        return upgrade_scrapLuck * scrapLuckDoubleChancePerLevel;
    }

    /// <summary>
    /// Multiplier of a treat drop's chance; 1 without the upgrade.
    /// </summary>
    public float GetUpgrade_ScrapLuck_additionalTreatChance()
    {
        return 1 + upgrade_scrapLuck * scrapLuckTreatChancePerLevel;
    }
    #endregion
}
