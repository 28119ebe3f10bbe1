/*
 * Fills a dog preview card for one DogRace: name, level, price, skill text, per-level preview
 * images, a level bar and a skill video. The DogRecord comes from the passive list, falling back
 * to the super list. DogData holds saved progress and may be null. With no saved data, every
 * level-dependent part shows the base state: all level images as silhouettes, an empty bar and the
 * base video.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_OverworldLevelPreview_dogInfoPreview : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public Image img_preview;
    [Space(10)]
    public Text txt_dogRace;
    public Text txt_dogName;
    public Text txt_dogLvl;
    public GameObject priceContainer;
    public Text txt_price;
    public UI_preview_dogBarsInfo barsInfo;
    [Space(10)]
    public Image[] img_levelsPreviews;
    public Image img_lvlBarFill;

    [Space(10)]
    public GameObject lbl_new;
    [Space(10)]
    public Text txt_skillName;
    public Text txt_skillDesc;

    public void SetDog(DogRace race)
    {
        DogRecord dog = DogListPassive.instance.GetDog(race);

        if(dog == null)
        {
            dog = DogListSuper.instance.GetDog(race);
        }

        // May be null; with no save, lbl_new and txt_dogLvl are left untouched and keep what the
        // previous dog set.
        DogData dogData = DogDataSave.instance.GetDogData(race);
        SkillRecord skill = SkillDatabase.instance.getSkillRecord(dog.perk);

        txt_dogRace.text = TextDatabase.GetText(dog.dogRaceName);
        txt_dogName.text = TextDatabase.GetText(dog.dogName);

        // NOT RECOMMENDED (not enough time to change it to a better looking solution)
        if(dog.alwaysUnlock)
        {
            txt_dogName.text = TextDatabase.GetText(dog.dogName);
        }
        else
        {
            if(dogData != null)
            {
                txt_dogName.text = dogData.dogName;
            }
        }
        
        if(dogData != null)
        {
            if(dogData.newDog)
            {
                lbl_new.SetActive(true);
            }
            else
            {
                lbl_new.SetActive(false);
            }

            txt_dogLvl.text = TextDatabase.GetText("[common_lvl]") + " " + dogData.dogLevel.ToString();
        }
        

        // Only turret dogs have a tower with a scrap price.
        if(dog.category == DogCategory.turret)
        {
            priceContainer.SetActive(true);
            TowerData towerData = TowerDefTowerDatabase.instance.GetTowerData(dog.towerUnlock);
            txt_price.text = towerData.towerObject.scrapCost.ToString();
        }
        else
        {
            priceContainer.SetActive(false);
        }
        
        txt_skillName.text = TextDatabase.GetText(skill.skillName);
        txt_skillDesc.text = TextDatabase.GetText(skill.skillGeneralDescription);

        // The level is passed zero-based: a saved level 3 becomes 2, and no save gives 0.
        barsInfo.SetInfo(dog, skill, dogData != null ? dogData.dogLevel - 1 : 0, true);
        img_preview.sprite = dog.img_skill_preview[0];

        // Image i shows dog.img_skill_preview[i], so that array needs at least as many entries.
        // The material is reset first so an earlier silhouette does not linger; for a level 2 dog,
        // images 0 and 1 show fully and image 2 gets the silhouette.
        for(int i = 0; i < img_levelsPreviews.Length; i++)
        {
            img_levelsPreviews[i].sprite = dog.img_skill_preview[i];
            img_levelsPreviews[i].material = null;
            
            if(dogData == null || i >= dogData.dogLevel)
            {
                img_levelsPreviews[i].material = UI_OverworldLevelPreview.instance.mat_ui_silhouette;
            }
        }

        // Level 1 gives 0, level 2 gives 0.5 and level 3 gives 1, so the bar assumes three levels.
        img_lvlBarFill.fillAmount = dogData != null ? (dogData.dogLevel-1) / 2f : 0f;
        
        if(skill.skillVideo != null)
        {
            // Stopped before the clip changes.
            videoPlayer.Stop();

            // Picks the highest video that both exists and is reached; for example, a level 3 dog
            // with no skillVideo3 but a skillVideo2 plays skillVideo2.
            if(skill.skillVideo3 != null && dogData != null && dogData.dogLevel >= 3)
            {
                videoPlayer.clip = skill.skillVideo3;
            }
            else if(skill.skillVideo2 != null && dogData != null && dogData.dogLevel >= 2)
            {
                videoPlayer.clip = skill.skillVideo2;
            }
            else
            {
                videoPlayer.clip = skill.skillVideo;
            }

            videoPlayer.Play();
        }
        else
        {
            videoPlayer.Stop();
            videoPlayer.clip = null;
        }
    }
}
