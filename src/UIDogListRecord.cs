/*
 * One cell of the dog grid, used both for equipping dogs into a team and for choosing a dog to
 * level up. SetAssignDog binds a DogRace and loads its icon and bark from the passive list,
 * falling back to the super list. Grid navigation calls SetSelected and SetDeselected, or their
 * Upgrade versions, which toggle the frame images. A submit goes to SetSubmit, which toggles the
 * dog in UIDogEquipSelection, reports the confirmed race to UIDogListHandler and updates the
 * details panel. The Chihuahua race is always shown as equipped, and submitting it opens a
 * dialogue instead of equipping.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDogListRecord : MonoBehaviour
{
    [Header("Assigned in editor")]
    public Button btn_record;
    public Image img_dogIcon;
    public Image img_dogClassBG;
	public Image img_newDog;
    public Image img_locked;
    public Image[] img_assignedFrame;
    public Image[] img_unassignedFrame;
    public Image[] img_selectedFrame;
    public GameObject selectedAnim;
    [Header("Assigned in code")]
    public DogRace assignedDogRace;
    public bool super;
    public bool locked;
    public bool equipped;
    public bool teamArea;
    /// <summary>
    /// Set only when a real race is assigned. It gates the cursor-move sound, so empty cells stay
    /// silent.
    /// </summary>
    public bool canPlaySelected { get; set; }
    public ContinuousScaleBeat scaleBeat;
    /// <summary>
    /// A second record that previews the race currently selected in the handler.
    /// </summary>
    public UIDogListRecord tempDogRecord;
    string dogBark;
    public void SetAssignDog(DogRace race)
    {
        assignedDogRace = race;
        // For DogRace.none, the icon and assigned frames are hidden, but super and canPlaySelected
        // keep their earlier values.
        if(race != DogRace.none)
        {
            img_dogIcon.gameObject.SetActive(true);

            DogRecord dog = DogListPassive.instance.GetDog(race);
            if(dog != null)
            {
                img_dogIcon.sprite = dog.img_dogIcon;
                dogBark = dog.dogBark;
            }
            else
            {
                // Any race not found among the passive dogs is looked up as a super dog and marks
                // this record super. super is never set back to false here.
                dog = DogListSuper.instance.GetDog(race);
                super = true;
                img_dogIcon.sprite = dog.img_dogIcon;
                dogBark = dog.dogBark;
            }

            for (int i = 0; i < img_assignedFrame.Length; i++)
            {
                img_assignedFrame[i].gameObject.SetActive(true);
            }

            canPlaySelected = true;
        }
		else
		{
			img_dogIcon.gameObject.SetActive(false);

			for (int i = 0; i < img_assignedFrame.Length; i++)
			{
				img_assignedFrame[i].gameObject.SetActive(false);
			}
		}
	}

    public void ShowAssignedAnim()
    {
        selectedAnim.SetActive(true);
    }

    public void SetTempDogRecord(DogRace race)
    {
        if(tempDogRecord != null)
        {
            tempDogRecord.SetAssignDog(race);
            tempDogRecord.gameObject.SetActive(true);
        }
    }

    public void HideTempDogRecord()
    {
        if(tempDogRecord != null)
        {
            tempDogRecord.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The assigned and unassigned frames are shown as opposites, and equipped records which set is
    /// on. SetDeselected and SetUpgradeDeselected read equipped to decide whether to bring back the
    /// unassigned frames.
    /// </summary>
    public void SetAsAssigned(bool assigned)
    {
        if(assigned)
        {
            for (int i = 0; i < img_assignedFrame.Length; i++)
            {
                img_assignedFrame[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < img_unassignedFrame.Length; i++)
            {
                img_unassignedFrame[i].gameObject.SetActive(false);
            }

            equipped = true;
        }
        else
        {
            for (int i = 0; i < img_assignedFrame.Length; i++)
            {
                img_assignedFrame[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < img_unassignedFrame.Length; i++)
            {
                img_unassignedFrame[i].gameObject.SetActive(true);
            }

            equipped = false;
        }

        //tjuan
        if (assignedDogRace == DogRace.Chihuahua)
        {
            for (int i = 0; i < img_assignedFrame.Length; i++)
            {
                img_assignedFrame[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < img_unassignedFrame.Length; i++)
            {
                img_unassignedFrame[i].gameObject.SetActive(false);
            }

            equipped = true;
        }
    }

    public void SetSelected(bool fromCode = false)
    {
        // While the handler blocks matrix changes, selection is ignored entirely, with no frames,
        // sound or handler updates.
        if(UIDogListHandler.instance.blockMatrixChange) return;

        for (int i = 0; i < img_selectedFrame.Length; i++)
        {
            img_selectedFrame[i].gameObject.SetActive(true);

            // This runs once per selected frame image, each time with the same race, so the
            // preview ends in the same state.
            if(fromCode && tempDogRecord != null)
            {
                SetTempDogRecord(UIDogListHandler.instance.currentSelectedDogRace);
            }
        }

        for (int i = 0; i < img_unassignedFrame.Length; i++)
        {
            img_unassignedFrame[i].gameObject.SetActive(false);
        }

        // Team-area cells change only their frames and beat. Elsewhere, a locked dog selects none.
        // An unlocked dog becomes the selected race, clears the confirmed race, and loses its new
        // marker both on screen and in saved data.
        if(!teamArea)
        {
            if (!locked)
            {
                UIDogListHandler.instance.SetSelectedDogRace(assignedDogRace);
                UIDogListHandler.instance.SetConfirmedDogRace(DogRace.none);

                img_newDog.gameObject.SetActive(false);
                DogDataSave.instance.SetDogNotNew(assignedDogRace);
            }
            else
            {
                UIDogListHandler.instance.SetSelectedDogRace(DogRace.none);
            }
        }


        // Selections made from code stay silent; only user-driven moves play the cursor sound.
        if (!fromCode && canPlaySelected && SoundEffectsPool.instance != null)
            SoundEffectsPool.instance.PlayUIMoveCursor();

        if (!teamArea)
            StartCoroutine(WaitOneFrame());
        scaleBeat.enabled = true;
    }

    /// <summary>
    /// Waits until the end of the frame, then registers this record as current in
    /// UIDogEquipSelection and hides the Chihuahua dialogue.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        if(UIDogEquipSelection.instance != null)
        {
            UIDogEquipSelection.instance.SetCurrentSelectedRecord(this);
        }

        if (UIDogListDogDetails.instance != null)
        {
            UIDogListDogDetails.instance.HideTJuanDialogue();
        }
    }

    /// <summary>
    /// Re-enables submit on UIDogEquipSelection only at the end of the frame. Every submit branch
    /// starts it except the one waiting for the player to choose a slot.
    /// </summary>
    IEnumerator WaitOneFrame2()
    {
        yield return new WaitForEndOfFrame();
        if(UIDogEquipSelection.instance != null)
        {
            UIDogEquipSelection.instance.AllowSubmit(true);
        }
    }

    /// <summary>
    /// Hover goes through the handler with false. Click passes true and then submits.
    /// </summary>
    public void PointerOver()
    {
        if (UIDogListHandler.instance != null)
        {
            UIDogListHandler.instance.SelectRecordInMatrix(this, false);
        }
    }

    public void SetDeselected()
    {
        if(UIDogListHandler.instance.blockMatrixChange) return;

        for (int i = 0; i < img_selectedFrame.Length; i++)
        {
            img_selectedFrame[i].gameObject.SetActive(false);
            if(tempDogRecord != null)
            {
                HideTempDogRecord();
            }
        }

        if(!equipped)
        {
            for (int i = 0; i < img_unassignedFrame.Length; i++)
            {
                img_unassignedFrame[i].gameObject.SetActive(true);
            }
        }

        // Snaps back to the beat's minimum size so a cell deselected mid-pulse does not stay
        // enlarged.
        transform.localScale = Vector3.one * scaleBeat.minScale;
        scaleBeat.enabled = false;
    }

    public void Click()
    {
        UIDogListHandler.instance.SelectRecordInMatrix(this, true);
        SetSubmit();
    }

    /// <summary>
    /// Nothing happens for a locked record or when UIDogEquipSelection is absent.
    /// </summary>
    public void SetSubmit()
    {
        //tjuan
        if (assignedDogRace == DogRace.Chihuahua)
        {
            StartCoroutine(WaitOneFrame2());
            UIDogListDogDetails.instance.ShowTJuanDialogue();
            return;
        }

        if (!locked)
        {
            if(UIDogEquipSelection.instance != null)
            {
                if(super)
                {
                    // A super dog toggles: if this race is already the super it is unequipped;
                    // otherwise it becomes the super and the confirmed race.
                    if (UIDogEquipSelection.instance.CheckExistingSuper(assignedDogRace))
                    {
                        UIDogEquipSelection.instance.UnequipSuper();
                        // The details panel offers the opposite action: SetAsEquip after
                        // unequipping and SetAsUnequip after equipping.
                        UIDogListDogDetails.instance.SetAsEquip();
                        StartCoroutine(WaitOneFrame2());
                    }
                    else
                    {
                        UIDogListHandler.instance.SetConfirmedDogRace(assignedDogRace);
                        UIDogEquipSelection.instance.SetSuper(assignedDogRace);
                        UIDogListDogDetails.instance.SetAsUnequip();
                        StartCoroutine(WaitOneFrame2());
                        if(!string.IsNullOrEmpty(dogBark))
                        {
                            SoundEffectsHandler.instance.Play2DSfx(dogBark);
                        }
                    }
                }
                else
                {
                    // Passive dogs toggle the same way, using the slot found by FindAvailableSlot.
                    if (UIDogEquipSelection.instance.CheckExisting(assignedDogRace))
                    {

                        UIDogEquipSelection.instance.Unequip(assignedDogRace);
                        UIDogListHandler.instance.SetConfirmedDogRace(DogRace.none);
                        UIDogListDogDetails.instance.SetAsEquip();
                        StartCoroutine(WaitOneFrame2());
                    }
                    else
                    {
                        UIDogListHandler.instance.SetConfirmedDogRace(assignedDogRace);

                        int availableSlot = UIDogEquipSelection.instance.FindAvailableSlot();
                        // With no free slot, the dog is held as a temp choice and the player is
                        // asked to pick a position. Grid selection is blocked and this cell's beat
                        // stops while the player chooses.
                        if (availableSlot == -1)
                        {
                            UIDogEquipSelection.instance.SetTempDog(assignedDogRace, this);
                            UIDogListDogDetails.instance.ShowCancelEquip();
                            UIDogEquipSelection.instance.ChoosePosition();

                            UIDogListHandler.instance.SelectTempRecordByRace(assignedDogRace);
                            UIDogListHandler.instance.blockMatrixSelection = true;

                            scaleBeat.enabled = false;
                            transform.localScale = Vector3.one * scaleBeat.minScale;


                        }
                        else
                        {
                            UIDogEquipSelection.instance.SetPassive(assignedDogRace, availableSlot);
                            UIDogListDogDetails.instance.SetAsUnequip();
                            StartCoroutine(WaitOneFrame2());
                        }
                        // The bark plays on every passive equip attempt, including one still
                        // waiting for a slot choice.
                        if (!string.IsNullOrEmpty(dogBark))
                        {
                            SoundEffectsHandler.instance.Play2DSfx(dogBark);
                        }
                    }
                }
            }
        }
    }

    public void SetCancel()
    {
        if(UIDogEquipSelection.instance != null)
        {
            UIDogEquipSelection.instance.ReturnToEquipSelection();
        }
    }

    /// <summary>
    /// Locking hides the icon and shows the lock image; the frames are left as they are.
    /// </summary>
    public void SetLocked()
    {
        locked = true;
        img_locked.gameObject.SetActive(true);
        img_dogIcon.gameObject.SetActive(false);
    }

    public void SetNew()
    {
        img_newDog.gameObject.SetActive(true);
    }

    #region UPGRADE
    /// <summary>
    /// Forwards the press to the level-up button's hold handler. The fill cursor appears at the
    /// mouse only while that button is active and interactable; releasing always hides it.
    /// </summary>
    public void OnPointerDownUpgrade()
    {
        UIDogLevelUpDetails.instance.btn_lvlUp.GetComponent<UIButtonSubmitOnInput>().PointerDown();
        if(UIDogLevelUpDetails.instance.btn_lvlUp.gameObject.activeInHierarchy && UIDogLevelUpDetails.instance.btn_lvlUp.button.interactable)
        {
            UIDogLevelUpDetails.instance.cursorFill.gameObject.SetActive(true);
            UIDogLevelUpDetails.instance.cursorFill.position = Input.mousePosition;
        }
    }

    public void OnPointerUpUpgrade()
    {
        UIDogLevelUpDetails.instance.btn_lvlUp.GetComponent<UIButtonSubmitOnInput>().PointerUp();
        UIDogLevelUpDetails.instance.cursorFill.gameObject.SetActive(false);
    }

    public void OnPointerOverUpgrade()
    {
        if (UIDogListHandler.instance.blockMatrixChange) return;

        if (UIDogListHandler.instance != null)
        {
            UIDogListHandler.instance.SelectRecordInMatrixUpgrade(this, false);
        }
    }

    public void SetUpgradeSelected()
    {
        if(UIDogListHandler.instance.blockMatrixChange) return;

        for (int i = 0; i < img_selectedFrame.Length; i++)
        {
            img_selectedFrame[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < img_unassignedFrame.Length; i++)
        {
            img_unassignedFrame[i].gameObject.SetActive(false);
        }

        // Same lock rule as SetSelected, but reports to UIDogLevelUpHandler, with no preview or
        // changes to saved data.
        if(!locked)
        {
            UIDogLevelUpHandler.instance.SetSelectedDogRace(assignedDogRace);
        }
        else
        {
            UIDogLevelUpHandler.instance.SetSelectedDogRace(DogRace.none);
        }

        scaleBeat.enabled = true;

        if (canPlaySelected && SoundEffectsPool.instance != null)
            SoundEffectsPool.instance.PlayUIMoveCursor();
    }

    public void SetUpgradeDeselected()
    {
        if(UIDogListHandler.instance.blockMatrixChange) return;

        for (int i = 0; i < img_selectedFrame.Length; i++)
        {
            img_selectedFrame[i].gameObject.SetActive(false);
        }

        if(!equipped)
        {
            for (int i = 0; i < img_unassignedFrame.Length; i++)
            {
                img_unassignedFrame[i].gameObject.SetActive(true);
            }
        }

        // Hides the new marker on screen only; unlike SetSelected, it does not call SetDogNotNew.
        img_newDog.gameObject.SetActive(false);

        scaleBeat.enabled = false;
    }
    #endregion
}
