/*
 * Keeps the row of dog equipment slots in step with DogEquipHandler. Start copies the equipped
 * passives and super, clones extra passive buttons for slots unlocked beyond the starter count,
 * wires left/right navigation and submit/click handlers, then fills the buttons. A race picked in
 * the dog list is held as a pending choice through SetTempDog and written into the slot whose
 * index is submitted. Every change to the passives or the super rewrites the button, re-marks the
 * assigned dogs in UIDogListHandler and pushes the values back to DogEquipHandler. The blockSubmit
 * and lockSelection flags gate repeated submits and keep the selected frame visible.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class UIDogEquipSelection : MonoBehaviour
{
    public static UIDogEquipSelection instance;
    [Header("Assigned by code")]
    public List<DogRace> passives = new List<DogRace>();
    /// <summary>
    /// -1 means no slot chosen yet; SetPassive(DogRace) and ReturnToEquipSelection test for it.
    /// </summary>
    public int selectedIndex = -1;
    [Header("Assigned in editor")]
    public Transform passivesButtonContainer;
    public List<UIDogListRecord> passiveButtons;
    public UIDogListRecord superButton;
    public DogRace super;

    EventSystem eventSystem;
    private bool lockSelection;
    DogRace tempChosen;
    UIDogListRecord tempButton;


    UIDogListRecord currentSelectedRecord;
    bool blockSubmit;
    private int currentBuildIndex;

    void Awake()
    {
        instance = this;
    }

    public void SetCurrentSelectedRecord(UIDogListRecord currentSelectedRecord)
    {
        this.currentSelectedRecord = currentSelectedRecord;
    }

    public UIDogListRecord GetCurrentSelectedRecord()
    {
        return currentSelectedRecord;
    }

    public void OnSubmitEntry(BaseEventData eventData)
    {
        int tempIndex = currentBuildIndex;
        SetSelectedIndex(tempIndex);
    }

    // Start is called before the first frame update
    void Start()
    {
        eventSystem = EventSystem.current;


        for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++)
        {
            passives.Add(DogEquipHandler.instance.GetPassive(i));
        }
        super = DogEquipHandler.instance.GetSuper();
        
        if (DogEquipHandler.instance.availableSlots > DogEquipHandler.instance.starterSlots)
        {
            for (int i = DogEquipHandler.instance.starterSlots; i < DogEquipHandler.instance.availableSlots; i++)
            {
                // The first button serves as the template. For example, starterSlots 2 and
                // availableSlots 4 add two clones.
                UIDogListRecord newButton = Instantiate(passiveButtons[0]);
                newButton.transform.SetParent(passivesButtonContainer);
                newButton.transform.localScale = Vector3.one;
                passiveButtons.Add(newButton);
                // After SetParent the clone is the last child; moving it to childCount - 2 keeps
                // the container's previous last child at the end.
                newButton.transform.SetSiblingIndex(passivesButtonContainer.childCount - 2);
            }
        }



        for (int i = 0; i < passiveButtons.Count; i++)
        {
            // Navigation is a struct, so this is a copy that must be assigned back to the button
            // for the change to take effect.
            Navigation nav = passiveButtons[i].btn_record.navigation;

            // The end buttons get null neighbours, so horizontal navigation stops at the first and
            // last slot instead of wrapping.
            if (i > 0)
                nav.selectOnLeft = passiveButtons[i - 1].btn_record;
            else
                nav.selectOnLeft = null;

            if (i < passiveButtons.Count - 1)
                nav.selectOnRight = passiveButtons[i + 1].btn_record;
            else
                nav.selectOnRight = null;

            passiveButtons[i].btn_record.navigation = nav;

            EventTrigger trigger = passiveButtons[i].GetComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.Submit;
            currentBuildIndex = i;

            // A per-iteration copy: a lambda that captured i itself would see its final value, not
            // the value for this button.
            int index = i;

            entry.callback.AddListener((eventData) => { SetSelectedIndex(index); });
            
            trigger.triggers.Add(entry);
            
            passiveButtons[i].btn_record.onClick.AddListener(() => SetSelectedIndex(index));
        }

        // Passive index i is shown on button i, so there must be at least as many buttons as
        // passives.
        for (int i = 0; i < passives.Count; i++)
        {
            passiveButtons[i].SetAssignDog(passives[i]);
        }
        superButton.SetAssignDog(super);
        SetupAssigned();

        DogEquipHandler.instance.SetHiddenPassive(DogRace.TJuan);
    }

    void DeselectButtons()
    {
        for (int i = 0; i < passiveButtons.Count; i++)
        {
            passiveButtons[i].SetDeselected();
        }
        superButton.SetDeselected();
    }

    public void SetTempDog(DogRace race, UIDogListRecord button)
    {
        tempChosen = race;
        tempButton = button;
    }

    /// <summary>
    /// Records the slot and clears every frame. If a pending race exists, it is equipped in this
    /// slot, selected and confirmed in the dog list, and then cleared, so a second submit only
    /// reselects the slot.
    /// </summary>
    public void SetSelectedIndex(int index)
    {



        selectedIndex = index;

        DeselectButtons();

        if (tempChosen != DogRace.none)
        {
            SetPassive(tempChosen, index);

            UIDogListHandler.instance.SelectRecordByRace(tempChosen);
            UIDogListHandler.instance.SetSelectedDogRace(tempChosen);
            UIDogListHandler.instance.SetConfirmedDogRace(tempChosen);
            UIDogListHandler.instance.blockMatrixSelection = false;
            tempChosen = DogRace.none;

            
        }

        StartCoroutine(SetSelectedCont());
    }

    /// <summary>
    /// Waits for two frame ends before showing the exit prompt and clearing blockSubmit, so a
    /// submit still being handled this frame meets the block.
    /// </summary>
    IEnumerator SetSelectedCont()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        UIDogListDogDetails.instance.ShowExit();
        blockSubmit = false;
    }

    public void SetSelected(UIDogListRecord button)
    {
        UIDogListHandler.instance.SetConfirmedDogRace(button.assignedDogRace);
    }

    public void SetDeselected(UIDogListRecord button)
    {
        // lockSelection is set by SetSubmit and cleared by ReturnToEquipSelection; while it is
        // set, the frames stay visible.
        if (!lockSelection)
        {
            for (int i = 0; i < button.img_selectedFrame.Length; i++)
            {
                button.img_selectedFrame[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetSubmit(UIDogListRecord button)
    {
        lockSelection = true;
        button.SetSelected(true);
        UIDogListHandler.instance.SelectRecordByRace(button.assignedDogRace);
    }

    public void SetCancel()
    {
        if (OverworldInteraction.instance != null)
            OverworldInteraction.instance.ShowEquipCanvas(false);
    }

    public void ReturnToEquipSelection()
    {

        // With no slot chosen yet, the focus is left where it is.
        if (selectedIndex != -1)
        {
            eventSystem.SetSelectedGameObject(passiveButtons[selectedIndex].gameObject);
            lockSelection = false;

            StartCoroutine(WaitForIt());
        }
    }

    IEnumerator WaitForIt()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        blockSubmit = false;
    }

    public void ChoosePosition()
    {
        eventSystem.SetSelectedGameObject(passiveButtons[0].gameObject);
    }

    /// <summary>
    /// Rebuilds the list's assigned marks from scratch: every passive, the super, and Chihuahua,
    /// which is always marked.
    /// </summary>
    public void SetupAssigned()
    {
        UIDogListHandler.instance.CleanUpAssigned();

        for (int i = 0; i < passives.Count; i++)
        {
            UIDogListHandler.instance.SetAssignedDog(passives[i]);
        }
        UIDogListHandler.instance.SetAssignedDog(super);
        UIDogListHandler.instance.SetAssignedDog(DogRace.Chihuahua);
    }

    /// <summary>
    /// Returns the first index that is empty
    /// </summary>
    /// <returns></returns>
    public int FindAvailableSlot()
    {
        // Stays -1 when no slot holds DogRace.none.
        int index = -1;
        
        for (int i = 0; i < passives.Count; i++)
        {
            if (passives[i] == DogRace.none)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public bool CheckExisting(DogRace race)
    {
        bool result = false;

        for (int i = 0; i < passives.Count; i++)
        {
            if (passives[i] == race)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public void Unequip(DogRace race)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            if (passives[i] == race)
            {
                passives[i] = DogRace.none;
                passiveButtons[i].SetAssignDog(DogRace.none);
                SetupAssigned();
                for (int j = 0; j < passives.Count; j++)
                {
                    DogEquipHandler.instance.SetPassive(passives[j], j);
                }
                break;
            }
        }
    }

    public void SetPassive(DogRace race, int index)
    {
        passives[index] = race;
        passiveButtons[index].SetAssignDog(race);
        passiveButtons[index].ShowAssignedAnim();
        SetupAssigned();
        for (int i = 0; i < passives.Count; i++)
        {
            DogEquipHandler.instance.SetPassive(passives[i], i);
        }
    }

    /// <summary>
    /// Targets selectedIndex. If none is set, it uses the first empty slot, and if there is none,
    /// the last slot. If the race already sits in another slot, that slot receives what the target
    /// held, which is a swap. For example, passives [A, B, none] with selectedIndex 0 and race B
    /// give existingIndex 1 and keepRace A, so the result is [B, A, none].
    /// </summary>
    public void SetPassive(DogRace race)
    {
        
        if (selectedIndex == -1)
        {

            for (int i = 0; i < passives.Count; i++)
            {
                if (passives[i] == DogRace.none)
                {
                    selectedIndex = i;
                    break;
                }
            }
        }

        if (selectedIndex == -1)
            selectedIndex = passives.Count - 1;


        int existingIndex = -1;
        DogRace keepRace = DogRace.none;

        for (int i = 0; i < passives.Count; i++)
        {
            if (passives[i] == race)
            {
                existingIndex = i;
                // Read before the target is overwritten. If the race already sits in the target
                // slot, keepRace is that race and the list is unchanged.
                keepRace = passives[selectedIndex];
                break;
            }
        }
        if (existingIndex != -1)
        {
            passives[existingIndex] = keepRace;
            passiveButtons[existingIndex].SetAssignDog(keepRace);
        }

        passives[selectedIndex] = race;
        passiveButtons[selectedIndex].SetAssignDog(race);
        passiveButtons[selectedIndex].ShowAssignedAnim();
        SetupAssigned();
        for (int i = 0; i < passives.Count; i++)
        {
            DogEquipHandler.instance.SetPassive(passives[i], i);
        }
    }

    public void SubmitSelection()
    {
        if (!blockSubmit)
        {
            // currentSelectedRecord must have been set through SetCurrentSelectedRecord.
            // blockSubmit then stays true until SetSelectedCont, WaitForIt or AllowSubmit(true)
            // clears it.
            currentSelectedRecord.SetSubmit();
            blockSubmit = true;
            if (UIHUDDogSkills.instance != null)
                UIHUDDogSkills.instance.SetupDogs();
        }
    }

    public void CancelSelection()
    {
        // Unlike SetSelectedIndex, this re-highlights the pending race in the list but equips
        // nothing.
        DeselectButtons();

        if (tempChosen != DogRace.none)
        {
            UIDogListHandler.instance.SelectRecordByRace(tempChosen);
            UIDogListHandler.instance.SetSelectedDogRace(tempChosen);
            tempChosen = DogRace.none;
        }

        StartCoroutine(SetSelectedCont());
    }

    public void AllowSubmit(bool check)
    {
        blockSubmit = !check;
    }

    public bool CheckExistingSuper(DogRace race)
    {
        bool result = false;

        if (super == race)
        {
            result = true;
        }
        return result;
    }

    public void UnequipSuper()
    {
        // Mirrors SetSuper with DogRace.none, so the super slot is emptied in the button, the list
        // marks and DogEquipHandler.
        super = DogRace.none;
        superButton.SetAssignDog(DogRace.none);
        SetupAssigned();
        DogEquipHandler.instance.SetSuper(super);
    }

    public void SetSuper(DogRace race)
    {
        super = race;
        superButton.SetAssignDog(race);
        superButton.ShowAssignedAnim();
        SetupAssigned();
        DogEquipHandler.instance.SetSuper(super);
    }
}
