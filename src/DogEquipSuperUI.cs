/*
 * Runs the single super-dog slot screen. Start reads the equipped race from DogEquipHandler, adds
 * handlers to the slot and to each entry of the super-dog list, then repaints the list. Selecting
 * or hovering a button shows that dog's details, and submitting the slot moves focus into the
 * list. Submitting or clicking an unlocked dog runs EquipSkill, which stores it in assignedRace
 * and DogEquipHandler, rebuilds the slot's triggers for the new dog, then repaints the list and
 * refocuses the slot once the frame ends. Available buttons pair by index with
 * DogListSuper.superDogs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class DogEquipSuperUI : MonoBehaviour
{
    //  views
    [Header("Interactive")]
    public UIDogSkillButton equipped;
    /// <summary>
    /// List buttons paired by position with DogListSuper.superDogs. The setup and repaint loops
    /// index both with the same i, so the lists need matching lengths.
    /// </summary>
    public List<UIDogSkillButton> available;

    [Header("preview")]
    public Image img_preview;

    [Header("Info")]
    public Text txt_name;
    public Text txt_race;
    public Text txt_dogDesc;

    public Text txt_skillName;
    public Text txt_skillDesc;
    public Text txt_skillLvl;

    //  logic
    DogRace assignedRace;

    /// <summary>
    /// SetupEquippedSkills must set assignedRace before CleanAssignList uses it.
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
        DogRace race = DogEquipHandler.instance.GetSuper();

        assignedRace = race;   

        // this is also like SetEquipButton
        SetAssignButton(DogListSuper.instance.GetDogIndex(race), equipped);
        // SetAssignButton clears the slot's triggers, so SetupEquipButton must run after it to add
        // the panel and Submit handlers back.
        SetupEquipButton(equipped);
        
    }
    /// <summary>
    /// There is only one slot, so Submit opens nothing. It moves focus into the list and marks the
    /// slot button assigned, in that order.
    /// </summary>
    void SetupEquipButton(UIDogSkillButton button)
    {
        EventTrigger trigger = button.btn_skill.GetComponent<EventTrigger>();


        EventTrigger.Entry event1 = new EventTrigger.Entry();
        event1.eventID = EventTriggerType.Select;
        event1.callback.AddListener((data) => {
            UIDogEquip.instance.SelectSupersPanel();
        });
        trigger.triggers.Add(event1);

        EventTrigger.Entry event4 = new EventTrigger.Entry();
        event4.eventID = EventTriggerType.Submit;
        event4.callback.AddListener((data) => { ChooseSkill(); });
        trigger.triggers.Add(event4);

        EventTrigger.Entry event5 = new EventTrigger.Entry();
        event5.eventID = EventTriggerType.Submit;
        event5.callback.AddListener((data) => { button.SetAssigned(); });
        trigger.triggers.Add(event5);
    }

    void SetupAvailableSkills()
    {
        EventTrigger trigger = null;

        for (int i = 0; i < DogListSuper.instance.superDogs.Count; i++)
        {
            // Copy of i for the lambdas, since a for loop shares one variable across all
            // iterations.
            int index = i;
            // this is also like SetEquipButton
            SetAssignButton(index, available[i]);

            // SetAssignButton has just cleared this trigger list, so the entries below must be
            // added after that call.
            trigger = available[index].btn_skill.GetComponent<EventTrigger>();
            EventTrigger.Entry event2;
            // Locked dogs get no Submit or click handler and cannot be equipped.
            if (DogDataSave.instance.IsDogUnlocked(DogListSuper.instance.superDogs[i].dogRace))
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


            EventTrigger.Entry event1 = new EventTrigger.Entry();
            event1.eventID = EventTriggerType.Cancel;
            event1.callback.AddListener((data) => { ReturnToSkills(); });
            trigger.triggers.Add(event1);
        }
    }

    /// <summary>
    /// Clears every EventTrigger entry on the button, then adds only the info and highlight
    /// handlers for dog index. Callers add any other handlers afterwards.
    /// </summary>
    void SetAssignButton(int index, UIDogSkillButton button)
    {

        if (index != -1)
        {
            DogDataSave.instance.IsDogUnlocked(DogListSuper.instance.superDogs[index].dogRace);
        }


        EventTrigger trigger = button.btn_skill.GetComponent<EventTrigger>();
        trigger.triggers.Clear();

        EventTrigger.Entry event4 = new EventTrigger.Entry();
        event4.eventID = EventTriggerType.Select;
        // Select and PointerEnter both show the dog's details, so keyboard focus and mouse hover
        // update the info panel the same way.
        event4.callback.AddListener((data) => { ShowSelectedInfo(index); });
        trigger.triggers.Add(event4);

        EventTrigger.Entry event1 = new EventTrigger.Entry();
        event1.eventID = EventTriggerType.PointerEnter;
        event1.callback.AddListener((data) => { ShowSelectedInfo(index); });
        trigger.triggers.Add(event1);

        EventTrigger.Entry event2 = new EventTrigger.Entry();
        event2.eventID = EventTriggerType.Select;
        event2.callback.AddListener((data) => { button.SetSelected(); });
        trigger.triggers.Add(event2);

        EventTrigger.Entry event3 = new EventTrigger.Entry();
        event3.eventID = EventTriggerType.Deselect;
        event3.callback.AddListener((data) => { button.SetUnselected(); });
        trigger.triggers.Add(event3);
    }

    /// <summary>
    /// Name logic: if the saved name equals dogRaceName, the localized dogName is shown and the
    /// race line is blank. Otherwise the saved name is shown, with the localized race name on the
    /// race line.
    /// </summary>
    void ShowSelectedInfo(int index)
    {
        if (index != -1)
        {
            DogRecord dog = DogListSuper.instance.superDogs[index];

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
            txt_dogDesc.text = dog.dogDescription;

            // A dog without an icon leaves the preview as it was.
            if (dog.img_dogIcon != null)
            {
                img_preview.gameObject.SetActive(true);
                img_preview.sprite = dog.img_dogIcon;
            }
        }
        else
        {
            // Index -1 clears the texts and hides the preview. txt_skillLvl is left alone on both
            // paths.
            txt_name.text = "";
            txt_race.text = "";
            txt_dogDesc.text = "";
            txt_skillName.text = "";
            txt_skillDesc.text = "";

            img_preview.gameObject.SetActive(false);
        }
    }

    void SetEquipButton()
    {

    }

    /// <summary>
    /// Replaces the single super slot outright; no swap is needed because only one race is held.
    /// </summary>
    void EquipSkill(int index)
    {
        int selectedDog = index;


        assignedRace = DogListSuper.instance.superDogs[selectedDog].dogRace;
        // Rebuilding the slot's triggers with the new index makes the slot show the newly equipped
        // dog when selected or hovered.
        SetAssignButton(selectedDog, equipped);
        SetupEquipButton(equipped);

        DogEquipHandler.instance.SetSuper(assignedRace);


        // to make sure this is on place....
        StartCoroutine(CleanList());
        // Always refocuses the slot, since this screen keeps no open-slot state.
        StartCoroutine(ContinueReturnToSkills());
    }
    IEnumerator CleanList()
    {
        yield return new WaitForEndOfFrame();
        CleanAssignList();
    }
    /// <summary>
    /// Resets each list entry to unassigned or locked, then marks the one equipped race.
    /// DogRace.none leaves no entry marked.
    /// </summary>
    void CleanAssignList()
    {
        for (int i = 0; i < available.Count; i++)
        {
            if (DogDataSave.instance.IsDogUnlocked(DogListSuper.instance.superDogs[i].dogRace))
            {
                available[i].SetUnassiged();
            }
            else
            {
                available[i].SetLocked();
            }
        }

        if (assignedRace != DogRace.none)
        {
            available[DogListSuper.instance.GetDogIndex(assignedRace)].SetAssigned();
        }
    }

    public void ChooseSkill()
    {
        StartCoroutine(ContinueChooseSkill());
    }
    IEnumerator ContinueChooseSkill()
    {
        // this is set so the button is actually selected
        yield return new WaitForEndOfFrame();

        // When assignedRace is not found in superDogs (-1), focus falls to the first list entry.
        int i = DogListSuper.instance.GetDogIndex(assignedRace);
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
    IEnumerator ContinueReturnToSkills()
    {
        yield return new WaitForEndOfFrame();

        // Focus returns to the slot, and its button is set back to unassigned after the Submit
        // handler marked it assigned.
        EventSystem.current.SetSelectedGameObject(equipped.btn_skill.gameObject);
        equipped.SetUnassiged();

    }

    void RemoveEquip(int index)
    {
        // not implemented
    }
}
