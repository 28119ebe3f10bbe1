/*
 * Fills the four direction icons of the tower-build shortcut HUD once at start. Each shortcut maps
 * to a direction: 1 up, 2 right, 3 down, 4 left. A shortcut gets its tower icon only if it is set
 * and not restricted by TowerDefRestrictions. When no shortcut qualifies the HUD deactivates
 * itself, and a direction without a qualifying shortcut keeps its existing sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUDBuildShortcuts : MonoBehaviour
{
    public Image img_up;
    public Image img_down;
    public Image img_left;
    public Image img_right;
    

    private void Start()
    {
        bool activate = false;

        // Without a restrictions instance the method returns before any icon is set, and the HUD
        // stays active with its editor sprites.
        if (TowerDefRestrictions.instance == null)
            return;

        // A true result from CheckTowerRestriction excludes the tower, so only unrestricted,
        // non-none shortcuts count toward activate.
        if ((TowerDefShortcuts.instance.shortcut1 != TowerDefTowerDatabase.Towers.none) && !TowerDefRestrictions.instance.CheckTowerRestriction(TowerDefShortcuts.instance.shortcut1))
        {
            activate = true;
            img_up.sprite = TowerDefTowerDatabase.instance.GetTowerIcon(TowerDefShortcuts.instance.shortcut1);
        }

        if ((TowerDefShortcuts.instance.shortcut2 != TowerDefTowerDatabase.Towers.none) && !TowerDefRestrictions.instance.CheckTowerRestriction(TowerDefShortcuts.instance.shortcut2))
        {
            activate = true;
            img_right.sprite = TowerDefTowerDatabase.instance.GetTowerIcon(TowerDefShortcuts.instance.shortcut2);
        }

        if ((TowerDefShortcuts.instance.shortcut3 != TowerDefTowerDatabase.Towers.none) && !TowerDefRestrictions.instance.CheckTowerRestriction(TowerDefShortcuts.instance.shortcut3))
        {
            activate = true;
            img_down.sprite = TowerDefTowerDatabase.instance.GetTowerIcon(TowerDefShortcuts.instance.shortcut3);
        }

        if ((TowerDefShortcuts.instance.shortcut4 != TowerDefTowerDatabase.Towers.none) && !TowerDefRestrictions.instance.CheckTowerRestriction(TowerDefShortcuts.instance.shortcut4))
        {
            activate = true;
            img_left.sprite = TowerDefTowerDatabase.instance.GetTowerIcon(TowerDefShortcuts.instance.shortcut4);
        }

        if (!activate)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }
}
