/*
 * Drives the van upgrade screen: it lists the upgrades with their levels, shows the tiers of the
 * selected one, and starts a level-up or a reset. BuildData reads stars, treats and levels and
 * works out which tiers are locked, and SelectEntry and AttemptLevelUp use that lock array.
 * AttemptLevelUp and AttemptReset open a splash and set leveling, which blocks further attempts
 * until BackToReality rebuilds the data and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_VanUpgradesLevels : MonoBehaviour
{
    public static UI_VanUpgradesLevels instance;

    public Text txt_skillName;
    public Text txt_skillDescription;
    public Text txt_stars;
    public Text txt_treats;

    public GameObject buttonsContainer;

    public UI_VanUpgradesLevelDetails[] levels;

    public UI_VanUpgradesLevelSelection[] selection;

    public GameObject[] levelLocks;

    VanUpgradeController upgradeController;

    bool[] locks;

    public UI_WorkdshopUpgradeSplash splash;
    public UI_WorkdshopUpgradeSplashReset resetSplash;

    int levelingUpgrade = 0;
    bool leveling = false;
    int stars = 50;
    int treats = 50;

    int selectedIndex = 0;

    [FMODUnity.EventRef]
    public string sfx_notEnoughStars;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        StartCoroutine(SelectGameObject(selection[0].gameObject));
    }

    void Start()
    {
        upgradeController = VanUpgradeController.instance;
        BuildData();
    }

    /// <summary>
    /// Clears the selection and sets obj only after the end of the frame, so callers can activate
    /// obj in the same call before starting this coroutine.
    /// </summary>
    IEnumerator SelectGameObject(GameObject obj)
    {
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(obj);
    }

    void BuildData()
    {
        if(GameSaveDataController.instance != null)
        {
            stars = GameSaveDataController.instance.GetAvailableStars();
            treats = GameSaveDataController.instance.GetTreats();
        }

        txt_stars.text = stars.ToString();
        txt_treats.text = treats.ToString();


        // Tier 0 is never locked; tiers 1 and 2 unlock once the sum of all upgrade levels reaches
        // each requirement. levelLocks[0] and levelLocks[1] show the locks of tiers 1 and 2.
        locks = new bool[3];
        locks[0] = false;
        locks[1] = VanUpgradeController.instance.TotalLevels() < VanUpgradeController.instance.level2UnlockRequirement;
        locks[2] = VanUpgradeController.instance.TotalLevels() < VanUpgradeController.instance.level3UnlockRequirement;

        levelLocks[0].SetActive(locks[1]);
        levelLocks[1].SetActive(locks[2]);

        for (int i = 0; i < upgradeController.upgradeDetails.Count; i++)
        {
            //get levels
            int lvl = 0;

            // Maps the record's position to the controller's level field. The order of
            // upgradeDetails must match these cases, and an index past 5 gets level 0.
            switch (i)
            {
                case 0:
                    {
                        lvl = upgradeController.upgrade_vanLife;
                        break;
                    }
                case 1:
                    {

                        lvl = upgradeController.upgrade_buildEfficiency;
                        break;
                    }
                case 2:
                    {
                        lvl = upgradeController.upgrade_scrapLuck;
                        break;
                    }
                case 3:
                    {
                        lvl = upgradeController.upgrade_offense;
                        break;
                    }
                case 4:
                    {
                        lvl = upgradeController.upgrade_defense;
                        break;
                    }
                case 5:
                    {
                        lvl = upgradeController.upgrade_utility;
                        break;
                    }
            }
            selection[i].SetInfo(i, upgradeController.upgradeDetails[i], lvl);
        }
    }

    /// <summary>
    /// locks has three entries, so levels must not be longer than three.
    /// </summary>
    public void SelectEntry(int index, VanUpgradeRecord vur, int level)
    {
        for (int i = 0; i < selection.Length; i++)
        {
            if (index != i)
                selection[i].SetUnselected();
        }

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetInfo(vur, i, level, locks[i]);
        }

        txt_skillName.text = TextDatabase.GetText(vur.name);
        txt_skillDescription.text = TextDatabase.GetText(vur.description);
    }

    /// <summary>
    /// Checks run in order: a splash already open, the maximum level, stars below the tier's cost
    /// (only when a save controller exists), then a locked tier. level is the current level, so it
    /// indexes both upgrade_cost and locks for the tier shown as level+1.
    /// </summary>
    public void AttemptLevelUp(int index, VanUpgradeRecord vur, int level)
    {
        if (leveling == true)
            return;

        if (level >= VanUpgradeController.instance.maxLevel)
            return;

        if (GameSaveDataController.instance != null && GameSaveDataController.instance.GetAvailableStars() < VanUpgradeController.instance.upgrade_cost[level])
        {
            TJuanReactsTo.instance.ShowCantLevelReaction();
            return;
        }

        if (locks[level] == true)
        {
            SoundEffectsHandler.instance.Play2DSfx(sfx_notEnoughStars);
            TJuanReactsTo.instance.ShowCantLevelReaction();
            return;
        }

        // Stops UI_WorkshopUpgrades.Cancel until BackToReality clears it.
        UI_WorkshopUpgrades.instance.inScreen = true;

        levelingUpgrade = index;

        leveling = true;

        Vector2 pos = Vector2.zero;
        pos = levels[level].img_icon.transform.position;

        splash.SetUpgrade(index, vur, level, pos);
        splash.gameObject.SetActive(true);
        StartCoroutine(SelectGameObject(splash.modal));
        buttonsContainer.SetActive(false);
    }

    /// <summary>
    /// Rebuilding refreshes stars, treats, levels and locks after an upgrade or reset, before the
    /// entry is reselected.
    /// </summary>
    public void BackToReality(int index)
    {
        BuildData();
        StartCoroutine(SelectGameObject(selection[index].gameObject));
        leveling = false;

        UI_WorkshopUpgrades.instance.inScreen = false;
        buttonsContainer.SetActive(true);
    }

    public void AttemptReset()
    {
        if (leveling == true)
            return;

        // The reset price is the sum of all upgrade levels times Global.treat_costPerUpgrade; 4
        // levels at 10 treats each need 40.
        if (GameSaveDataController.instance != null && GameSaveDataController.instance.GetTreats() < VanUpgradeController.instance.TotalLevels() * Global.treat_costPerUpgrade)
        {
            TJuanReactsTo.instance.ShowCantLevelReaction();
            return;
        }

        UI_WorkshopUpgrades.instance.inScreen = true;

        leveling = true;

        resetSplash.SetModal();
        resetSplash.gameObject.SetActive(true);
        StartCoroutine(SelectGameObject(resetSplash.modal));
    }
}
