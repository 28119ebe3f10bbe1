/*
 * Fills stat bars for one dog at one skill level. SetInfo picks the title list for the dog's
 * category and pairs each title with the skill record's value at that level. It then tints every
 * bar with the locked or unlocked colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_preview_dogBarsInfo : MonoBehaviour
{
    #region properties
    [Header("Bars")]
    public UI_preview_barInfo[] bars;

    [Header("Info")]

    public DogBarsInfoType info_turrets;
    public DogBarsInfoType info_skills;
    public DogBarsInfoType info_supers;

    [Header("All da colors")]
    public Color color_txtUnlocked;
    public Color color_txtLocked;
    public Color color_barUnlocked;
    public Color color_barLocked;

    [System.Serializable]
    public class DogBarsInfoType
    {
        public string[] titles;
    }
    #endregion

    #region functions
    /// <summary>
    /// The number of values for the level decides how many bars are written: three values fill bars
    /// 0 to 2, so bars and titles need at least that many entries. Extra bars keep their old text
    /// and fill but are still recoloured.
    /// </summary>
    public void SetInfo(DogRecord dr, SkillRecord sr, int level, bool unlock)
    {
        DogCategory dc = dr.category;

        switch (dc)
        {
            case DogCategory.turret:
                for (int i = 0; i < sr.bars[level].barValues.Length; i++)
                {
                    bars[i].SetInfo(info_turrets.titles[i], sr.bars[level].barValues[i]);
                }
                break;

            case DogCategory.skill:

                for (int i = 0; i < sr.bars[level].barValues.Length; i++)
                {
                    bars[i].SetInfo(info_skills.titles[i], sr.bars[level].barValues[i]);
                }

                break;

            case DogCategory.super:

                for (int i = 0; i < sr.bars[level].barValues.Length; i++)
                {
                    bars[i].SetInfo(info_supers.titles[i], sr.bars[level].barValues[i]);
                }

                break;
        }

        if (unlock)
        {
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i].txt_text.color = color_txtUnlocked;
                bars[i].img_barFill.color = color_barUnlocked;
            }
        }
        else
        {
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i].txt_text.color = color_txtLocked;
                bars[i].img_barFill.color = color_barLocked;
            }
        }
    }
    #endregion
}
