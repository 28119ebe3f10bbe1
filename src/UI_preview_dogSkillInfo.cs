/*
 * Fills the skill info panel in the dog preview from a dog record and a skill record, with text
 * looked up through TextDatabase. SetDog shows level 1, the dog's saved name when one exists, and
 * the tower's base scrap price. SetSkill shows a chosen level with its price, special description
 * and preview image. It marks locked levels with a silhouette material and lock colours, then
 * passes the same inputs on to the info bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_preview_dogSkillInfo : MonoBehaviour
{
    public Text txt_dogRace;

    public Text txt_dogName;

    public GameObject container_price;

    public Text txt_turretPrice;

    public Text txt_skillName;

    public Text txt_skillGeneralDescription;

    public Image img_skillPreview;

    public Text txt_skillSpecial;
    public Color color_txtSpecialUnlock;
    public Color color_txtSpecialLock;

    public Image img_specialFrame;
    public Color color_specialUnlock;
    public Color color_specialLock;

    public UI_preview_dogBarsInfo infoBars;

    public void SetDog(DogRecord dr, SkillRecord sr)
    {
        txt_dogRace.text = TextDatabase.GetText(dr.dogRaceName);
        // The level shown is always 1 here; SetSkill writes level + 1 instead.
        txt_dogRace.text += " - " + TextDatabase.GetText("[common_lvl]") + " 1";
        DogData savedDog = DogDataSave.instance.GetDogData(dr.dogRace);

        // Falls back to the race name when no saved data exists for this race.
        if (savedDog != null)
        {
            txt_dogName.text = savedDog.dogName;
        }
        else
        {
            txt_dogName.text = TextDatabase.GetText(dr.dogRaceName);
        }

        // A dog that unlocks no tower has its price hidden.
        if (dr.towerUnlock != TowerDefTowerDatabase.Towers.none)
        {
            container_price.SetActive(true);
            txt_turretPrice.text = TowerDefTowerDatabase.instance.GetTowerScrapPrice(dr.towerUnlock).ToString();
        }
        else
        {
            container_price.SetActive(false);
        }

        txt_skillName.text = TextDatabase.GetText(sr.skillName);
        txt_skillGeneralDescription.text = TextDatabase.GetText(sr.skillGeneralDescription);
    }

    public void SetSkill(DogRecord dr, SkillRecord sr, int level, bool unlocked)
    {
        if(dr.towerUnlock != TowerDefTowerDatabase.Towers.none)
        {
            container_price.SetActive(true);
            int towerPrice = 0;
            // Level 0 prices the base tower, level 1 the first upgrade, and level 2 the first
            // upgrade of that upgrade. A missing upgrade step, or any other level, leaves the
            // price at 0.
            switch(level)
            {
                case 0:
                    towerPrice = TowerDefTowerDatabase.instance.GetTowerScrapPrice(dr.towerUnlock);
                    break;
                case 1:
                    var upgrades1 = TowerDefTowerDatabase.instance.GetTowerUpgrades(dr.towerUnlock);
                    if(upgrades1.Count > 0)
                    {
                        towerPrice = TowerDefTowerDatabase.instance.GetTowerScrapPrice(upgrades1[0]);
                    }
                    break;
                case 2:
                    var upgrades2 = TowerDefTowerDatabase.instance.GetTowerUpgrades(dr.towerUnlock);
                    if (upgrades2.Count > 0)
                    {
                        var upgrades2Int = TowerDefTowerDatabase.instance.GetTowerUpgrades(upgrades2[0]);
                        if(upgrades2Int.Count > 0)
                        {
                            towerPrice = TowerDefTowerDatabase.instance.GetTowerScrapPrice(upgrades2Int[0]);
                        }
                    }
                    break;
            }
            txt_turretPrice.text = towerPrice.ToString();
        }
        else
        {
            container_price.SetActive(false);
        }
        txt_dogRace.text = TextDatabase.GetText(dr.dogRaceName);
        txt_dogRace.text += " - " + TextDatabase.GetText("[common_lvl]") + " " + (level + 1).ToString();
        // level indexes both skillSpecialDescription and img_skill_preview, so it must be in range
        // for both arrays.
        txt_skillSpecial.text = TextDatabase.GetText(sr.skillSpecialDescription[level]);
        img_skillPreview.sprite = dr.img_skill_preview[level];

        if (unlocked)
        {
            // A null material makes the image fall back to the default UI material.
            img_skillPreview.material = null;
            txt_skillSpecial.color = color_txtSpecialUnlock;
            img_specialFrame.color = color_specialUnlock;
        }
        else
        {
            img_skillPreview.material = UI_OverworldLevelPreview.instance.mat_ui_silhouette;
            txt_skillSpecial.color = color_txtSpecialLock;
            img_specialFrame.color = color_specialLock;
        }

        infoBars.SetInfo(dr, sr, level, unlocked);
    }
}
