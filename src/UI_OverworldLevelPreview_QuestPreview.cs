/*
 * Fills and runs the quest preview for one QuestRecord. SetQuestRecord finds the details entry
 * whose item matches the record's itemType and sets the texts, icon and quest-giver object from
 * it. It then shows TJuan in the first mugshot, followed by the quest's condition dogs, and picks
 * the completed or uncompleted section. Show opens the screen and marks the level preview
 * inScreen, which blocks that panel's cancel and confirm; Cancel clears the flag and restores the
 * previous dog slot. StartQuest uses the record stored by the last SetQuestRecord.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_OverworldLevelPreview_QuestPreview : MonoBehaviour
{
    [Header("UI")]
    public GameObject mainContainer;
    public Text txt_questGiver;
    public Text txt_questName;
    public Image img_questIcon;
    public Text txt_questGiverComment;
    public GameObject incompletedSection;
    public GameObject completedSection;
    /// <summary>
    /// Slot 0 always holds TJuan and slots from 1 up hold condition dogs, so the array needs one
    /// more entry than the longest condition list.
    /// </summary>
    public UI_preview_dogButton[] dogMugshots;
    public GameObject btn_start;

    [Header("Quest details")]
    public UI_Quest_details[] details;

    QuestRecord currentRecord;

    public void SetQuestRecord(QuestRecord qr)
    {
        // Defaults to entry 0. If nothing matches itemType, the comment comes from details[0]
        // while the texts and icon keep their previous values; if several entries match, the last
        // one wins.
        int detail = 0;
        currentRecord = qr;
        for(int i = 0; i < details.Length; i++)
        {
            if(details[i].item == qr.itemType)
            {
                detail = i;
                txt_questGiver.text = qr.questName;
                txt_questName.text = qr.questFlavor;
                img_questIcon.sprite = details[i].icons;
                details[i].questGivers.SetActive(true);
            }
            else
            {
                details[i].questGivers.SetActive(false);
            }
        }

        // Every mugshot is hidden first, so slots left over from a longer previous quest do not
        // stay visible.
        for(int i = 0; i < dogMugshots.Length; i++)
        {
            dogMugshots[i].gameObject.SetActive(false);
        }

        dogMugshots[0].SetAssignedDog(DogRace.TJuan);
        dogMugshots[0].gameObject.SetActive(true);
        
        // Example: with randomized rescues and two randomizedConditions, mugshots 0 (TJuan), 1 and
        // 2 are shown and the rest stay hidden.
        if(DogOrder.instance.randomized)
        {
            for(int j = 0; j < qr.randomizedConditions.Length; j++)
            {
                dogMugshots[j+1].SetAssignedDog(qr.randomizedConditions[j]);
                dogMugshots[j+1].gameObject.SetActive(true);
            }
        }
        else
        {
            for(int j = 0; j < qr.conditions.Length; j++)
            {
                dogMugshots[j+1].SetAssignedDog(qr.conditions[j]);
                dogMugshots[j+1].gameObject.SetActive(true);
            }
        }

        if(qr.completed)
        {
            txt_questGiverComment.text = details[detail].commentCompleted;
            incompletedSection.SetActive(false);
            completedSection.SetActive(true);
        }
        else
        {
            txt_questGiverComment.text = details[detail].comment;
            incompletedSection.SetActive(true);
            completedSection.SetActive(false);
        }
    }
    
    public void Show()
    {
        UI_OverworldLevelPreview.instance.inScreen = true;
        mainContainer.SetActive(true);
        StartCoroutine(SelectStartButton());
    }

    /// <summary>
    /// Clears the selection, then selects btn_start after WaitForEndOfFrame, once the
    /// just-activated container has finished its frame.
    /// </summary>
    IEnumerator SelectStartButton()
    {
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(btn_start);
    }

    public void Cancel()
    {
        UI_OverworldLevelPreview.instance.inScreen = false;
        UI_OverworldLevelPreview.instance.BackToReality();
        mainContainer.SetActive(false);
    }

    public void StartQuest()
    {
        // Every available slot is cleared to DogRace.none first, so slots beyond the condition
        // count end up empty.
        for(int i = 0; i < DogEquipHandler.instance.availableSlots; i++)
        {
            DogEquipHandler.instance.SetPassive(DogRace.none, i);
        }

        // The same list the screen showed: randomizedConditions in a game with randomized rescues.
        DogRace[] conditions = DogOrder.instance.randomized ? currentRecord.randomizedConditions : currentRecord.conditions;
        for(int i = 0; i < conditions.Length; i++)
        {
            DogEquipHandler.instance.SetPassive(conditions[i], i);
        }

        // As in the level preview's ConfirmEntry, the loadout is saved before EnterLevel.
        DogEquipHandler.instance.SaveDogData();
        OverworldInteraction.instance.interacting = false;
        OverworldHandler.instance.EnterLevel();
    }

    /// <summary>
    /// One Inspector-editable entry per item category, giving that quest type's giver object, icon
    /// and two comments.
    /// </summary>
    [System.Serializable]
    public class UI_Quest_details
    {
        public ItemCategories item;
        public GameObject questGivers;
        public Sprite icons;
        public string comment;
        public string commentCompleted;
    }
}
