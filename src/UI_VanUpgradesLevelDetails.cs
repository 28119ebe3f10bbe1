/*
 * Fills the detail panel for one level of a van upgrade, with its icon, localized description,
 * one-based level number and star cost from VanUpgradeController, then styles it as owned or not
 * owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VanUpgradesLevelDetails : MonoBehaviour
{
    public Image img_icon;
    public Text txt_title;
    public Text txt_description;
    public Color color_lockedIcon;
    public Color color_lockedText;

    [Space(10)]
    public Image img_descriptionFrame;
    public Color color_frameUnlocked;
    public Color color_frameLocked;

    [Space(10)]
    public Text txt_level;
    public Image img_unlockedLevel;
    public Image img_lockedLevel;
    public Color coloc_txtLockedLevel;
    public Color color_txtUnlockedLevel;

    [Space(10)]
    public GameObject requirementStars;
    public Text txt_requiredStars;
    public GameObject img_lock;

    /// <summary>
    /// level is zero-based and indexes levelsIcons, levelsDescription and upgrade_cost alike, so
    /// each needs an entry for it. trueLevel counts owned levels, so trueLevel 2 styles levels 0
    /// and 1 as owned and level 2 as not owned.
    /// </summary>
    public void SetInfo(VanUpgradeRecord vur, int level, int trueLevel, bool locked)
    {
        img_icon.sprite = vur.levelsIcons[level];
        txt_description.text = TextDatabase.GetText(vur.levelsDescription[level]);
        txt_level.text = (level+1).ToString();
        txt_requiredStars.text = VanUpgradeController.instance.upgrade_cost[level].ToString();

        if (level+1 <= trueLevel)
        {
            img_icon.color = Color.white;
            txt_title.color = Color.white;
            txt_description.color = Color.white;
            img_descriptionFrame.color = color_frameUnlocked;
            txt_level.color = color_txtUnlockedLevel;
            img_unlockedLevel.gameObject.SetActive(true);
            img_lockedLevel.gameObject.SetActive(false);
            requirementStars.SetActive(false);
            img_lock.SetActive(false);
        }
        else
        {
            img_icon.color = color_lockedIcon;
            txt_title.color = color_lockedText;
            txt_description.color = color_lockedText;
            img_descriptionFrame.color = color_frameLocked;
            txt_level.color = color_lockedText;
            img_unlockedLevel.gameObject.SetActive(false);
            img_lockedLevel.gameObject.SetActive(true);
            requirementStars.SetActive(true);
            // For every level not yet owned, the star requirement shows; the padlock shows as well
            // only when locked is true.
            if (locked)
            {
                img_lock.SetActive(true);
            }
            else
            {
                img_lock.SetActive(false);
            }
        }
    }
}
