/*
 * Shows the skill details of one dog. SetDog fills the mugshot, type icon and three level panels
 * from the dog record, the skill record and the saved dog level, and caches both records.
 * SelectSkillLevel then highlights one panel and passes the cached records to the info view.
 * Enabling the screen focuses the first level panel, and disabling it hands selection back to the
 * equip handler's current dog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UI_OverworldLevelPreview_skillInfo : MonoBehaviour
{
    public static UI_OverworldLevelPreview_skillInfo instance;

    public GameObject mainContainer;

    public UI_preview_dogButton dogMugshot;
    public UI_preview_dogSkillInfo skillInfo;
    public UI_preview_dogSkillLevel info_level1;
    public UI_preview_dogSkillLevel info_level2;
    public UI_preview_dogSkillLevel info_level3;

    public UnityEngine.UI.Image img_dogType;
    public Sprite type_turret;
    public Sprite type_skill;
    public Sprite type_super;

    DogRecord dogRecord;
    SkillRecord skillRecord;

    bool exit;

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        exit = false;

        StartCoroutine(SelectGameObject(info_level1.gameObject));
    }

    void OnDisable()
    {
        UI_OverworldLevelPreview.instance.inScreen = false;
        UI_OverworldLevelPreview_equipHandler.instance.SelectDogSlot(UI_OverworldLevelPreview_equipHandler.instance.currentSelectedDog);
    }

    /// <summary>
    /// The race is looked up in the passive list first, then in the super list; it must be found in
    /// one of them, because dr.category is read next.
    /// </summary>
    public void SetDog(DogRace race)
    {
        dogMugshot.SetAssignedDog(race);

        DogRecord dr = null;

        dr = DogListPassive.instance.GetDog(race);

        if(dr == null)
            dr = DogListSuper.instance.GetDog(race);

        dogRecord = dr;
        switch (dr.category)
        {
            case DogCategory.turret:
                img_dogType.sprite = type_turret;
                break;

            case DogCategory.skill:
                img_dogType.sprite = type_skill;
                break;

            case DogCategory.super:
                img_dogType.sprite = type_super;
                break;
        }

        SkillRecord sr = SkillDatabase.instance.getSkillRecord(dr.perk);
        skillRecord = sr;

        skillInfo.SetDog(dr, sr);

        DogData dogData = DogDataSave.instance.GetDogData(race);

        // A panel is unlocked when its index is below the saved dog level, so level 2 unlocks
        // panels 0 and 1. With no save data, all three panels stay locked.
        bool[] unlocked = new bool[3];

        if (dogData != null)
        {
            for(int i = 0; i < unlocked.Length; i++)
            {
                if(i < dogData.dogLevel)
                {
                    unlocked[i] = true;
                }
            }
        }

        // Preview images and detail descriptions each need at least three entries.
        info_level1.SetInfo(unlocked[0], dr.img_skill_preview[0], sr.skillLevelDetailDescription[0], 0);
        info_level2.SetInfo(unlocked[1], dr.img_skill_preview[1], sr.skillLevelDetailDescription[1], 1);
        info_level3.SetInfo(unlocked[2], dr.img_skill_preview[2], sr.skillLevelDetailDescription[2], 2);
    }

    /// <summary>
    /// All panels are cleared first, so only the chosen one ends up highlighted. A level outside 0
    /// to 2 highlights none but is still passed on to skillInfo.
    /// </summary>
    public void SelectSkillLevel(int level, bool unlocked)
    {
        info_level1.SetUnselected();
        info_level2.SetUnselected();
        info_level3.SetUnselected();

        switch (level)
        {
            case 0:
                info_level1.SetSelected();
                break;

            case 1:
                info_level2.SetSelected();
                break;

            case 2:
                info_level3.SetSelected();
                break;
        }

        skillInfo.SetSkill(dogRecord, skillRecord, level, unlocked);
    }

    public void Cancel()
    {
        exit = true;
        mainContainer.SetActive(false);
    }

    IEnumerator SelectGameObject(GameObject obj)
    {
        // Focus is cleared now and set at the end of the frame.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

        yield return new WaitForEndOfFrame();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(obj);
    }
}
