/*
 * One row in the van upgrade list. SetInfo stores the row's index, record and owned level and
 * fills the name, main icon, progress bar and three level icons; hover and submit then forward
 * that stored data to UI_VanUpgradesLevels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VanUpgradesLevelSelection : MonoBehaviour
{
    public Image img_mainIcon;
    public Text txt_name;
    public UI_VanUpgradesIcon img_lvl1_icon;
    public UI_VanUpgradesIcon img_lvl2_icon;
    public UI_VanUpgradesIcon img_lvl3_icon;
    public Image img_levelBar;
    public GameObject selectedImage;

    VanUpgradeRecord vur;
    int level;
    int index;

    public void SetInfo(int index, VanUpgradeRecord vur, float level)
    {
        this.index = index;
        this.vur = vur;
        // The stored level is truncated to an int for SelectEntry and AttemptLevelUp, while the
        // bar and the switch below use the float as given.
        this.level = (int)level;
        
        img_mainIcon.sprite = vur.prevImage;
        txt_name.text = TextDatabase.GetText(vur.name);
        // For example, level 2 with a maxLevel of 3 fills two thirds of the bar.
        img_levelBar.fillAmount = level / VanUpgradeController.instance.maxLevel;
        img_lvl1_icon.SetIcon(vur.levelsIcons[0]);
        img_lvl2_icon.SetIcon(vur.levelsIcons[1]);
        img_lvl3_icon.SetIcon(vur.levelsIcons[2]);

        // Each case marks the owned levels purchased and shows the star cost on the next level,
        // tinting the ones after it. A level outside 0 to 3 leaves all three icons as SetIcon set
        // them.
        switch (level)
        {
            case 0:
                img_lvl1_icon.SetStars(VanUpgradeController.instance.upgrade_cost[0]);
                img_lvl2_icon.SetLocked();
                img_lvl3_icon.SetLocked();
                break;
            case 1:
                SetPurchased(1);
                img_lvl2_icon.SetStars(VanUpgradeController.instance.upgrade_cost[1]);
                img_lvl3_icon.SetLocked();
                break;
            case 2:
                SetPurchased(1);
                SetPurchased(2);
                img_lvl3_icon.SetStars(VanUpgradeController.instance.upgrade_cost[2]);
                break;
            case 3:
                SetPurchased(1);
                SetPurchased(2);
                SetPurchased(3);
                break;
            default:
                break;
        }
    }

    public void OnMouseEnter()
    {

        SetSelected();
    }

    public void SetSelected()
    {
        selectedImage.SetActive(true);
        UI_VanUpgradesLevels.instance.SelectEntry(index, vur, level);
    }

    public void SetUnselected()
    {
        selectedImage.SetActive(false);
    }

    public void Submit()
    {
        UI_VanUpgradesLevels.instance.AttemptLevelUp(index, vur, level);
    }

    /// <summary>
    /// 1 to 3 map to the three icons, and other values do nothing; this parameter hides the level
    /// field.
    /// </summary>
    public void SetPurchased(int level)
    {
        switch (level)
        {
            case 1:
                img_lvl1_icon.SetPurchased();
                break;
            case 2:
                img_lvl2_icon.SetPurchased();
                break;
            case 3:
                img_lvl3_icon.SetPurchased();
                break;
        }
    }
}
