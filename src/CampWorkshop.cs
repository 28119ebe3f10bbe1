/*
 * Every other frame, shows the arrow while van upgrades total zero levels, and shows the upgrade
 * badge while any van upgrade is available.
 */
using UnityEngine;

public class CampWorkshop : MonoBehaviour
{
    public GameObject upgradeAvailable;
    public GameObject arrow;

    private bool check;

    void Update()
    {
        // Toggling means each frame that sets check to true returns early, so the queries below
        // run on alternate frames.
        check = !check;
        if (check)
        {
            return;
        }
        
        if (VanUpgradeController.instance.TotalLevels() == 0)
        {
            arrow.SetActive(true);
        }
        else
        {
            arrow.SetActive(false);
        }

        if (VanUpgradeController.instance.IsAnyVanUpgradeAvailable())
        {
            upgradeAvailable.SetActive(true);
        }
        else
        {
            upgradeAvailable.SetActive(false);
        }
    }
}
