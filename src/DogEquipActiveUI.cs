/*
 * Drives the menu for filling four active-skill slots, each with one dog. Every slot has a column
 * of dog buttons matched index for index to a DogListActive list. Start hooks EventTrigger
 * listeners onto the unlocked buttons, and an equipped slot button opens its column through
 * ChooseSkill. Picking a dog stores its race in assignedRaces and rewires that slot's equipped
 * button. At the end of the frame it restyles every column and returns focus to the slot.
 * assignedRaces and selectedAssignButton are the state these callbacks share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DogEquipActiveUI : MonoBehaviour
{

    [Header("Active skills")]
    public List<UIDogSkillButton> equipped;

    [Header("Skill 1")]
    public List<UIDogSkillButton> skill1_available;
    [Header("Skill 2")]
    public List<UIDogSkillButton> skill2_available;
    [Header("Skill 3")]
    public List<UIDogSkillButton> skill3_available;
    [Header("Skill 4")]
    public List<UIDogSkillButton> skill4_available;

    [Header("preview")]
    public Image img_preview;

    [Header("Info")]
    public Text txt_name;
    public Text txt_race;
    public Text txt_dogDesc;
    public Text txt_skillName;
    public Text txt_skillDesc;
    public Text txt_skillLvl;

    /// <summary>
    /// Race chosen for each slot, indexed 0 to 3. Any entry other than DogRace.none makes
    /// CleanThisList mark that dog's button as assigned.
    /// </summary>
    private DogRace[] assignedRaces = new DogRace[4];
    /// <summary>
    /// Slot being edited, -1 until SetEquipButton, ChooseSkill or EquipSkill sets it.
    /// ContinueReturnToSkills indexes equipped with it, so one of those must run first.
    /// </summary>
    private int selectedAssignButton = -1;

    /// <summary>
    /// Listeners are wired before CleanAssignList styles the buttons. Both read DogListActive,
    /// which must already hold its lists.
    /// </summary>
    void Start()
    {
        SetupEquippedSkills();
        SetupAvailableSkills();
        CleanAssignList();
    }


    private void SetupEquippedSkills()
    {
    }
    /// <summary>
    /// Adds entries to an equipped slot button's EventTrigger. A Submit runs all three Submit
    /// entries in the order added: record the slot, open its column through ChooseSkill, then show
    /// the button as assigned. A click only records the slot, and Select switches UIDogEquip to the
    /// actives panel.
    /// </summary>
    private void SetupEquipButton(UIDogSkillButton button, int index)
    {
        EventTrigger trigger = button.btn_skill.GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Submit;
        entry.callback.AddListener((data) => { SetEquipButton(index); });
        trigger.triggers.Add(entry);

        EventTrigger.Entry exitListener = new EventTrigger.Entry();
        exitListener.eventID = EventTriggerType.PointerClick;
        exitListener.callback.AddListener((data) => { SetEquipButton(index); });
        trigger.triggers.Add(exitListener);

        EventTrigger.Entry cancelListener = new EventTrigger.Entry();
        cancelListener.eventID = EventTriggerType.Select;
        cancelListener.callback.AddListener((data) => { UIDogEquip.instance.SelectActivesPanel(); });
        trigger.triggers.Add(cancelListener);

        EventTrigger.Entry triggerListener = new EventTrigger.Entry();
        triggerListener.eventID = EventTriggerType.Submit;
        triggerListener.callback.AddListener((data) => { ChooseSkill(index); });
        trigger.triggers.Add(triggerListener);

        EventTrigger.Entry entering = new EventTrigger.Entry();
        entering.eventID = EventTriggerType.Submit;
        entering.callback.AddListener((data) => { button.SetAssigned(); });
        trigger.triggers.Add(entering);
    }
    private void SetupAvailableSkills()
    {
        EventTrigger trigger = null;
        bool isUnlocked = false;
        // The inner count comes from each slot's own dog list. Each slot's button list must
        // therefore be at least that long.
        for (int i = 0; i < equipped.Count; i++)
        {
            // Slots 1 to 3 use their own list; slot 0, and any slot past 3, use the skill 1 list.
            List<DogRecord> slotDogs = i == 1 ? DogListActive.instance.activeDogs_skill2 : i == 2 ? DogListActive.instance.activeDogs_skill3 : i == 3 ? DogListActive.instance.activeDogs_skill4 : DogListActive.instance.activeDogs_skill1;
            for (int j = 0; j < slotDogs.Count; j++)
            {
                // Copies of the loop variables (index here, skillIndex below), so each lambda
                // keeps its own slot and position. A lambda capturing j or i directly would see
                // their final values.
                int index = j;

                switch (i)
                {
                    case 0:
                        SetAssignButton(i, index, skill1_available[index]);
                        trigger = skill1_available[index].btn_skill.GetComponent<EventTrigger>();
                        isUnlocked = DogDataSave.instance.IsDogUnlocked(DogListActive.instance.activeDogs_skill1[j].dogRace);
                        break;
                    case 1:
                        SetAssignButton(i, index, skill2_available[index]);
                        trigger = skill2_available[index].btn_skill.GetComponent<EventTrigger>();
                        isUnlocked = DogDataSave.instance.IsDogUnlocked(DogListActive.instance.activeDogs_skill2[j].dogRace);
                        break;
                    case 2:
                        SetAssignButton(i, index, skill3_available[index]);
                        trigger = skill3_available[index].btn_skill.GetComponent<EventTrigger>();
                        isUnlocked = DogDataSave.instance.IsDogUnlocked(DogListActive.instance.activeDogs_skill3[j].dogRace);
                        break;
                    case 3:
                        SetAssignButton(i, index, skill4_available[index]);
                        trigger = skill4_available[index].btn_skill.GetComponent<EventTrigger>();
                        isUnlocked = DogDataSave.instance.IsDogUnlocked(DogListActive.instance.activeDogs_skill4[j].dogRace);
                        break;
                }

                // Only unlocked dogs get equip listeners, on both Submit and click; a locked
                // button still gets the Cancel entry below.
                if (isUnlocked)
                {
                    EventTrigger.Entry triggerListener = new EventTrigger.Entry();
                    triggerListener.eventID = EventTriggerType.Submit;
                    int skillIndex = i;
                    triggerListener.callback.AddListener((data) => { EquipSkill(skillIndex, index); });
                    trigger.triggers.Add(triggerListener);

                    EventTrigger.Entry entering = new EventTrigger.Entry();
                    entering.eventID = EventTriggerType.PointerClick;
                    entering.callback.AddListener((data) => { EquipSkill(skillIndex, index); });
                    trigger.triggers.Add(entering);
                }

                // Cancel on any column button, locked or not, sends focus back to the equipped
                // slot.
                EventTrigger.Entry cancelListener = new EventTrigger.Entry();
                cancelListener.eventID = EventTriggerType.Cancel;
                cancelListener.callback.AddListener((data) => { ReturnToSkills(); });
                trigger.triggers.Add(cancelListener);
            }
        }
    }
    private void SetAssignButton(int skillIndex, int index, UIDogSkillButton button)
    {
    }
    /// <summary>
    /// Fills the info panel for position index in a slot's list. A negative index or a slot outside
    /// 0 to 3 falls back to a record with DogRace.none, which blanks every text and hides the
    /// preview.
    /// </summary>
    private void ShowSelectedInfo(int skillIndex, int index)
    {
        DogRecord rec = null;
        if (index >= 0)
        {
            switch (skillIndex)
            {
                case 0:
                    rec = DogListActive.instance.activeDogs_skill1[index];
                    break;
                case 1:
                    rec = DogListActive.instance.activeDogs_skill2[index];
                    break;
                case 2:
                    rec = DogListActive.instance.activeDogs_skill3[index];
                    break;
                case 3:
                    rec = DogListActive.instance.activeDogs_skill4[index];
                    break;
            }
        }
        if (rec == null)
        {
            rec = new DogRecord();
            rec.dogRace = DogRace.none;
        }

        if (rec.dogRace != DogRace.none)
        {
            txt_name.text = DogDataSave.instance.GetDogName(rec.dogRace);
            // If the race's display name equals the record's dogRaceName, the dog's own name
            // replaces it and the race line stays empty. Otherwise the display name stays as the
            // title and the race name goes on the second line.
            if (DogDataSave.instance.GetDogName(rec.dogRace) == rec.dogRaceName)
            {
                txt_name.text = TextDatabase.GetText(rec.dogName);
                txt_race.text = "";
            }
            else
            {
                txt_race.text = TextDatabase.GetText(rec.dogRaceName);
            }
            txt_dogDesc.text = TextDatabase.GetText(rec.dogDescription);

            // Without an icon, the preview keeps the sprite and visibility it had for the last dog
            // shown.
            if (rec.img_dogIcon != null)
            {
                img_preview.gameObject.SetActive(true);
                img_preview.sprite = rec.img_dogIcon;
            }

        }
        else
        {
            txt_name.text = "";
            txt_race.text = "";
            txt_dogDesc.text = "";
            txt_skillName.text = "";
            txt_skillDesc.text = "";
            img_preview.gameObject.SetActive(false);
        }
    }

    private void SetEquipButton(int index)
    {
        selectedAssignButton = index;
    }
    /// <summary>
    /// skillIndex is the slot and index the position in its list. For example, EquipSkill(2, 1)
    /// stores activeDogs_skill3[1].dogRace in assignedRaces[2] and rewires equipped[2]. At the end
    /// of the frame it restyles the columns and focuses equipped[2].
    /// </summary>
    private void EquipSkill(int skillIndex, int index)
    {
        selectedAssignButton = skillIndex;
        switch (selectedAssignButton)
        {
            case 0:
                assignedRaces[selectedAssignButton] = DogListActive.instance.activeDogs_skill1[index].dogRace;
                break;
            case 1:
                assignedRaces[selectedAssignButton] = DogListActive.instance.activeDogs_skill2[index].dogRace;
                break;
            case 2:
                assignedRaces[selectedAssignButton] = DogListActive.instance.activeDogs_skill3[index].dogRace;
                break;
            case 3:
                assignedRaces[selectedAssignButton] = DogListActive.instance.activeDogs_skill4[index].dogRace;
                break;
        }

        SetAssignButton(skillIndex, index, equipped[selectedAssignButton]);
        SetupEquipButton(equipped[selectedAssignButton], selectedAssignButton);

        // Both coroutines wait for the end of the frame, so the restyle and the focus change come
        // after the current event has finished.
        StartCoroutine(CleanList());
        StartCoroutine(ContinueReturnToSkills());
    }

    private IEnumerator CleanList()
    {
        yield return new WaitForEndOfFrame();
        CleanAssignList();
    }

    /// <summary>
    /// Restyles one column per equipped slot; a slot index above 3 matches no case and is left as
    /// it is.
    /// </summary>
    private void CleanAssignList()
    {
        for (int i = 0; i < equipped.Count; i++)
        {
            switch (i)
            {
                case 0:
                    CleanThisList(i, DogListActive.instance.activeDogs_skill1, skill1_available, assignedRaces[i]);
                    break;
                case 1:
                    CleanThisList(i, DogListActive.instance.activeDogs_skill2, skill2_available, assignedRaces[i]);
                    break;
                case 2:
                    CleanThisList(i, DogListActive.instance.activeDogs_skill3, skill3_available, assignedRaces[i]);
                    break;
                case 3:
                    CleanThisList(i, DogListActive.instance.activeDogs_skill4, skill4_available, assignedRaces[i]);
                    break;
            }
        }
    }
    /// <summary>
    /// First sets every button that has a matching dog record to unassigned or locked, by unlock
    /// state. Then it marks the assigned race's button, so at most one button per column shows as
    /// assigned. lb must be at least as long as ldr.
    /// </summary>
    private void CleanThisList(int skillIndex, List<DogRecord> ldr , List<UIDogSkillButton> lb,DogRace assignedRace)
    {
        for (int j = 0; j < ldr.Count; j++)
        {
            if (DogDataSave.instance.IsDogUnlocked(ldr[j].dogRace))
                lb[j].SetUnassiged();
            else
                lb[j].SetLocked();
        }
        if (assignedRace != DogRace.none)
        {
            lb[DogListActive.instance.GetDogIndex(skillIndex, assignedRace)].SetAssigned();
        }
    }

    /// <summary>
    /// index is a slot number here, not a list position; the focus moves at the end of the frame.
    /// </summary>
    public void ChooseSkill(int index)
    {
        selectedAssignButton = index;
        StartCoroutine(ContinueChooseSkill(index));
    }
    /// <summary>
    /// Focuses the button of the dog already in the slot, or the column's first button when
    /// GetDogIndex returns -1.
    /// </summary>
    private IEnumerator ContinueChooseSkill(int index)
    {
        yield return new WaitForEndOfFrame();
        int selectedButton = -1;
        selectedButton = DogListActive.instance.GetDogIndex(index, assignedRaces[index]);
        switch (index)
        {
            case 0:
                if (selectedButton != -1)
                    EventSystem.current.SetSelectedGameObject(skill1_available[selectedButton].btn_skill.gameObject);
                else
                    EventSystem.current.SetSelectedGameObject(skill1_available[0].btn_skill.gameObject);
                break;
            case 1:
                if (selectedButton != -1)
                    EventSystem.current.SetSelectedGameObject(skill2_available[selectedButton].btn_skill.gameObject);
                else
                    EventSystem.current.SetSelectedGameObject(skill2_available[0].btn_skill.gameObject);
                break;
            case 2:
                if (selectedButton != -1)
                    EventSystem.current.SetSelectedGameObject(skill3_available[selectedButton].btn_skill.gameObject);
                else
                    EventSystem.current.SetSelectedGameObject(skill3_available[0].btn_skill.gameObject);
                break;
            case 3:
                if (selectedButton != -1)
                    EventSystem.current.SetSelectedGameObject(skill4_available[selectedButton].btn_skill.gameObject);
                else
                    EventSystem.current.SetSelectedGameObject(skill4_available[0].btn_skill.gameObject);
                break;
        }
    }
    public void ReturnToSkills()
    {
        StartCoroutine(ContinueReturnToSkills());
    }
    /// <summary>
    /// Puts focus back on the slot's equipped button and switches that button to its unassigned
    /// look.
    /// </summary>
    private IEnumerator ContinueReturnToSkills()
    {
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(equipped[selectedAssignButton].btn_skill.gameObject);
        equipped[selectedAssignButton].SetUnassiged();
    }

    private void RemoveEquip(int index)
    {

    }

}
