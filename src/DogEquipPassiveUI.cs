/*
 * Runs a passive-dog loadout screen with up to four slots. Start copies each slot's race from
 * DogEquipHandler into assignedRaces, adds EventTrigger handlers to the slot buttons and to the
 * passive-dog list, then repaints the list. Submitting or clicking a slot stores its index in
 * selectedAssignButton and moves focus into the list. Picking an unlocked dog there runs
 * EquipSkill, which writes the race into assignedRaces and DogEquipHandler, then repaints the list
 * and returns focus to the slot once the frame ends. Available buttons and
 * DogListPassive.passiveDogs are paired by index throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class DogEquipPassiveUI : MonoBehaviour
{
    //  views
    [Header("Interactive")]
    public List<UIDogSkillButton> equipped;
    /// <summary>
    /// List buttons, paired by position with DogListPassive.passiveDogs. The setup and repaint
    /// loops index both with the same i, so the two lists need matching lengths.
    /// </summary>
    public List<UIDogSkillButton> available;

    [Header("preview")]
    public UiSimpleImageSequece img_preview;
    /// <summary>
    /// Last dog shown by ShowSelectedInfo; EquipSkill reads it to decide whether to turn the
    /// preview image back on.
    /// </summary>
    DogRecord currentSelectedDogRecord;

    [Header("Info")]
    public Text txt_name;
    public Text txt_race;
    public Text txt_dogDesc;

    public Text txt_skillName;
    public Text txt_skillDesc;
    public Text txt_skillLvl;

    //  logic
    DogRace[] assignedRaces = new DogRace[4];

    /// <summary>
    /// Slot opened by a Submit or click on a slot button, or -1 when none is open. EquipSkill
    /// writes into this slot when it is set and otherwise picks a slot itself.
    /// </summary>
    int selectedAssignButton = -1;

    /// <summary>
    /// SetupEquippedSkills must fill assignedRaces before CleanAssignList reads it to mark the
    /// assigned list entries.
    /// </summary>
    void Start()
    {
        SetupEquippedSkills();
        SetupAvailableSkills();


        CleanAssignList();
    }

    void SetupEquippedSkills()
    {
        // esta funcion inicializa lo que es la lista de skills equipados lo que hace es que obtiene que perro tines equipado y lo asigna a el boton
        for (int i = 0; i < equipped.Count; i++)
        {
            // DogRace.none from the handler marks an empty slot, which the later setup and repaint
            // steps treat as free.
            DogRace race = DogEquipHandler.instance.GetPassive(i);

            assignedRaces[i] = race;

            // this is also like SetEquipButton
            SetAssignButton(DogListPassive.instance.GetDogIndex(race), equipped[i]);
            // Each handler captures this slot's index, so its callbacks act on that position only.
            SetupEquipButton(equipped[i], i);
        }
    }
    /// <summary>
    /// Adds handlers on top of the button's existing EventTrigger entries. One Submit fires the
    /// three Submit entries in the order added: open the slot, move focus into the list, then mark
    /// the slot button assigned.
    /// </summary>
    void SetupEquipButton(UIDogSkillButton button, int index)
    {
        EventTrigger trigger = button.btn_skill.GetComponent<EventTrigger>();
        var event2 = new EventTrigger.Entry();
        event2.eventID = EventTriggerType.Submit;
        event2.callback.AddListener((data) => { SetEquipButton(index); });
        trigger.triggers.Add(event2);


        EventTrigger.Entry event3 = new EventTrigger.Entry();
        event3.eventID = EventTriggerType.PointerClick;
        event3.callback.AddListener((data) => { SetEquipButton(index); });
        trigger.triggers.Add(event3);

        EventTrigger.Entry event1 = new EventTrigger.Entry();
        event1.eventID = EventTriggerType.Select;
        event1.callback.AddListener((data) => {
            // Whenever a slot gains selection, UIDogEquip switches to the passives panel.
            UIDogEquip.instance.SelectPassivesPanel();
        });
        trigger.triggers.Add(event1);

        EventTrigger.Entry event4 = new EventTrigger.Entry();
        event4.eventID = EventTriggerType.Submit;
        // ChooseSkill waits until the end of the frame before moving focus, so the move lands
        // after this Submit has been handled.
        event4.callback.AddListener((data) => { ChooseSkill(index); });
        trigger.triggers.Add(event4);

        EventTrigger.Entry event5 = new EventTrigger.Entry();
        event5.eventID = EventTriggerType.Submit;
        event5.callback.AddListener((data) => { button.SetAssigned(); });
        trigger.triggers.Add(event5);
    }

    void SetupAvailableSkills()
    {
        for (int i = 0; i < DogListPassive.instance.passiveDogs.Count; i++)
        {
            // A for loop shares one i across all iterations, so each lambda needs its own copy.
            // Without it, every button would equip the dog at the final index.
            int index = i;
            // this is also like SetEquipButton
            SetAssignButton(index, available[i]);

            EventTrigger trigger = available[index].btn_skill.GetComponent<EventTrigger>();
            EventTrigger.Entry event2;
            // Locked dogs get no Submit or click handler, so they can be browsed but not equipped.
            if (DogDataSave.instance.IsDogUnlocked(DogListPassive.instance.passiveDogs[i].dogRace))
            {
                event2 = new EventTrigger.Entry();
                event2.eventID = EventTriggerType.Submit;
                event2.callback.AddListener((data) => { EquipSkill(index); });
                trigger.triggers.Add(event2);

                EventTrigger.Entry event3 = new EventTrigger.Entry();
                event3.eventID = EventTriggerType.PointerClick;
                event3.callback.AddListener((data) => { EquipSkill(index); });
                trigger.triggers.Add(event3);
            }


            // Cancel on any list entry, locked or not, sends focus back to the open slot.
            EventTrigger.Entry event1 = new EventTrigger.Entry();
            event1.eventID = EventTriggerType.Cancel;
            event1.callback.AddListener((data) => { ReturnToSkills(); });
            trigger.triggers.Add(event1);
        }
    }

    void SetAssignButton(int index, UIDogSkillButton button)
    {

    }

    void ShowSelectedInfo(int index)
    {
        if (index != -1)
        {
            DogRecord dog = DogListPassive.instance.passiveDogs[index];

            if (DogDataSave.instance.IsDogUnlocked(DogListPassive.instance.passiveDogs[index].dogRace))
            {
                txt_name.text = DogDataSave.instance.GetDogName(dog.dogRace);
                if (DogDataSave.instance.GetDogName(dog.dogRace) == dog.dogRaceName)
                {
                    txt_name.text = TextDatabase.GetText(dog.dogName);
                    txt_race.text = "";
                }
                else
                {
                    txt_race.text = TextDatabase.GetText(dog.dogRaceName);
                }
                txt_dogDesc.text = TextDatabase.GetText(dog.dogDescription);

                txt_skillLvl.text = "Lvl " + DogDataSave.instance.GetDogLevel(dog.dogRace);
            }
            else
            {
                txt_name.text = TextDatabase.GetText(dog.dogRaceName);
                txt_race.text = "";
                txt_dogDesc.text = dog.dogDescription;
                txt_skillLvl.text = "";

                img_preview.gameObject.SetActive(false);
            }


            if(dog.UIAnimationsAddress != null)
            {
                img_preview.gameObject.SetActive(true);
            }

            
            currentSelectedDogRecord = dog;
        }
        else
        {
            txt_name.text = "";
            txt_race.text = "";
            txt_dogDesc.text = "";
            txt_skillName.text = "";
            txt_skillDesc.text = "";
            txt_skillLvl.text = "";

            img_preview.gameObject.SetActive(false);
        }
    }

    void SetEquipButton(int index)
    {
        selectedAssignButton = index;
    }

    /// <summary>
    /// Handles two cases. If the chosen dog already sits in a slot, it swaps with whatever the
    /// target slot holds. If it is not equipped, it goes into the open slot, else the first empty
    /// slot, else the last slot.
    /// </summary>
    void EquipSkill(int index)
    {
        int selectedDog = index;

        // Index of the slot already holding this race, or -1 when the race is not equipped.
        int preEquip = DogEquipHandler.instance.CheckEquippedPassives(DogListPassive.instance.passiveDogs[selectedDog].dogRace);

        if (preEquip != -1)
        {
            // With no slot opened the dog stays in its own slot.
            bool noSlotOpened = selectedAssignButton == -1;
            if (noSlotOpened)
                selectedAssignButton = preEquip;

            // Example: slots [A, B, none, none], slot 2 open, B chosen (preEquip 1). tmp is none,
            // slot 1 becomes none and slot 2 becomes B, giving [A, none, B, none]. With no slot
            // open, tmp is B itself and B is written back into slot 1.
            DogRace tmp = assignedRaces[selectedAssignButton];

            assignedRaces[preEquip] = tmp;
            SetAssignButton(DogListPassive.instance.GetDogIndex(tmp), equipped[preEquip]);
            SetupEquipButton(equipped[preEquip], preEquip);


            // Both changed slots are saved to DogEquipHandler, the vacated one first.
            DogEquipHandler.instance.SetPassive(tmp, preEquip);

            assignedRaces[selectedAssignButton] = DogListPassive.instance.passiveDogs[selectedDog].dogRace;
            SetAssignButton(selectedDog, equipped[selectedAssignButton]);
            SetupEquipButton(equipped[selectedAssignButton], selectedAssignButton);

            DogEquipHandler.instance.SetPassive(assignedRaces[selectedAssignButton], selectedAssignButton);

            // Resetting to -1 here makes ContinueReturnToSkills leave focus where it is.
            if (noSlotOpened)
                selectedAssignButton = -1;
        }
        else
        {
            // Stays 0 when a slot was already open, which keeps selectedAssignButton set so focus
            // returns to that slot.
            int assignedCount = 0;

            // No slot opened: fill the first empty one. Empties are counted, and the first one
            // found is the slot used.
            if (selectedAssignButton == -1)
            {
                for (int i = 0; i < assignedRaces.Length; i++)
                {
                    if (assignedRaces[i] == DogRace.none)
                        assignedCount++;
                }


                if (assignedCount > 0)
                {
                    selectedAssignButton = System.Array.IndexOf(assignedRaces, DogRace.none);
                }
                else
                {
                    // All slots full, so the last slot is overwritten. Example: [A, B, C, D] with
                    // E chosen gives [A, B, C, E], and selectedAssignButton stays 3, so focus
                    // moves to that slot afterwards.
                    selectedAssignButton = equipped.Count - 1;
                }
            }

            assignedRaces[selectedAssignButton] = DogListPassive.instance.passiveDogs[selectedDog].dogRace;
            SetAssignButton(selectedDog, equipped[selectedAssignButton]);
            SetupEquipButton(equipped[selectedAssignButton], selectedAssignButton);

            DogEquipHandler.instance.SetPassive(assignedRaces[selectedAssignButton], selectedAssignButton);

            // Only an auto-picked empty slot is reset to -1. An opened slot, or an overwritten
            // last slot, stays selected for the focus return.
            if (assignedCount > 0)
            {
                selectedAssignButton = -1;
            }
        }

        // The preview is switched back on only when the last shown dog has an animation address.
        if (currentSelectedDogRecord != null && currentSelectedDogRecord.UIAnimationsAddress != null)
        {
            img_preview.gameObject.SetActive(true);
        }
        

        // to make sure this is on place....
        StartCoroutine(CleanList());
        // Both coroutines run after the frame ends: first the list repaint, then focus back to the
        // open slot, if there is one.
        StartCoroutine(ContinueReturnToSkills());
    }
    IEnumerator CleanList()
    {
        yield return new WaitForEndOfFrame();
        CleanAssignList();
    }
    /// <summary>
    /// Resets every list entry to unassigned or locked by its unlock state, then marks each race in
    /// assignedRaces as assigned. A dog moved between slots therefore ends with a single marked
    /// entry.
    /// </summary>
    void CleanAssignList()
    {
        for (int i = 0; i < available.Count; i++)
        {
            if (DogDataSave.instance.IsDogUnlocked(DogListPassive.instance.passiveDogs[i].dogRace))
            {
                available[i].SetUnassiged();
            }
            else
            {
                available[i].SetLocked();
            }
        }

        for (int i = 0; i < assignedRaces.Length; i++)
        {
            if (assignedRaces[i] != DogRace.none)
            {
                // GetDogIndex must find every non-empty race in passiveDogs for this index to be
                // valid.
                available[DogListPassive.instance.GetDogIndex(assignedRaces[i])].SetAssigned();
            }
        }
    }

    public void ChooseSkill(int index)
    {
        StartCoroutine(ContinueChooseSkill(index));
    }
    /// <summary>
    /// Moves focus to the list entry of the dog in slot index. An empty slot, whose race is not
    /// found, falls back to the first entry.
    /// </summary>
    IEnumerator ContinueChooseSkill(int index)
    {
        // this is set so the button is actually selected
        yield return new WaitForEndOfFrame();

        int i = DogListPassive.instance.GetDogIndex(assignedRaces[index]);
        if (i != -1)
        {
            EventSystem.current.SetSelectedGameObject(available[i].btn_skill.gameObject);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(available[0].btn_skill.gameObject);
        }
    }

    public void ReturnToSkills()
    {
        StartCoroutine(ContinueReturnToSkills());
    }
    /// <summary>
    /// Does nothing when no slot is open. Otherwise it focuses that slot and sets its button back
    /// to unassigned, after the Submit handler marked it assigned.
    /// </summary>
    IEnumerator ContinueReturnToSkills()
    {
        yield return new WaitForEndOfFrame();

        if (selectedAssignButton != -1)
        {
            EventSystem.current.SetSelectedGameObject(equipped[selectedAssignButton].btn_skill.gameObject);
            equipped[selectedAssignButton].SetUnassiged();
        }
    }

    void RemoveEquip(int index)
    {
        // not implemented
    }
}
