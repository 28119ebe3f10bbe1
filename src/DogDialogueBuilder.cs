/*
 * On enable, picks a random dialogue for the configured race from DogDialogueDatabase, either from
 * any level or from the level given to SetLevel. It turns that dialogue into a fresh copy of
 * dialogueObject. Each entry becomes a DialogueStructure in the copy's DialogueList, with the
 * dog's saved name and portrait, the left side and no font modifiers. The copy's timed display
 * starts the first line with displayTime 0.5, and its sequential display plays all lines in order.
 * GetDialogueTime returns the summed durations.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogDialogueBuilder : MonoBehaviour
{
    public GameObject dialogueObject;
    public DogRace race;

    //Other variables
    private int level = -1;
    private float dialogueTime;

    void OnEnable()
    {
        DogDialogue dogDialogue = null;
        if (level == -1)
        {
            dogDialogue = DogDialogueDatabase.instance.GetRandomDialogue(race);
        }
        else
        {
            dogDialogue = DogDialogueDatabase.instance.GetRandomDialogue(race, level);
        }
        // Reset before the null check, so GetDialogueTime returns 0 when no dialogue was found.
        dialogueTime = 0.0f;

        if (dogDialogue == null)
        {
            return;
        }

        // Make a copy of the original GameObject
        GameObject clone = Instantiate(dialogueObject);

        //Get all the components
        DialogueList dialogueList = clone.GetComponent<DialogueList>();
        DialogueTimedDisplay timedDisplay = clone.GetComponent<DialogueTimedDisplay>();
        DialogueSequentialDisplay sequentialDisplay = clone.GetComponent<DialogueSequentialDisplay>();

        //Setup information
        string dogName = DogDataSave.instance.GetDogName(race);
        // For this race, a fixed display name replaces the saved one.
        if (race == DogRace.TJuan )
        {
            dogName = "T. Juan";
        }
        // The portrait record comes from the passive list first, then the super list. One of them
        // must have the race, since its image is read below.
        DogRecord dogRecord = DogListPassive.instance.GetDog(race);
        if (dogRecord == null)
        {
            dogRecord = DogListSuper.instance.GetDog(race);
        }

        dialogueList.list = new DialogueStructure[dogDialogue.dialogue.Count];

        for (int i = 0; i < dogDialogue.dialogue.Count; i++)
        {
            dialogueList.list[i] = new DialogueStructure();
            // IDs follow list order (dialogue_0, dialogue_1, ...). The timed and sequential
            // displays below refer to lines by these strings, so the formats must match.
            dialogueList.list[i].dialogID = "dialogue_" + i;
            dialogueList.list[i].dialogueText = dogDialogue.dialogue[i].dialogue;
            dialogueList.list[i].characterName = dogName;
            dialogueList.list[i].characterShot = dogRecord.img_dialogue;
            dialogueList.list[i].delay = 0.0f;
            dialogueList.list[i].duration = dogDialogue.dialogue[i].duration;
            dialogueList.list[i].effects = new DialogueEffect[dogDialogue.dialogue[i].effects.Count];

            if (dogDialogue.dialogue[i].effects.Count > 0 )
            {
                dialogueList.list[i].effects = new DialogueEffect[dogDialogue.dialogue[i].effects.Count];
                for (int j = 0; j < dogDialogue.dialogue[i].effects.Count; j++)
                {
                    dialogueList.list[i].effects[j] = dogDialogue.dialogue[i].effects[j];
                }
            }

            dialogueList.list[i].fontModifier = new FontModifier[0];
            dialogueList.list[i].separateBySpaces = dogDialogue.dialogue[i].separateBySpaces;
            dialogueList.list[i].side = DialogueSide.left;
            dialogueList.list[i].objectsToEnableOnDialogue = new List<GameObject>();
            dialogueList.list[i].objectsToEnableAfterDialogue = new List<GameObject>();

            // Example: lines of 3 s and 4.5 s give a dialogue time of 7.5 s.
            dialogueTime += dialogueList.list[i].duration;
        }


        // Only the first line is scheduled here. The sequence below then walks through all the
        // IDs.
        timedDisplay.dialogueTimes = new TimedDisplayDialogue[1];
        timedDisplay.dialogueTimes[0] = new TimedDisplayDialogue();
        timedDisplay.dialogueTimes[0].dialogueID = "dialogue_0";
        timedDisplay.dialogueTimes[0].displayTime = 0.5f;

        sequentialDisplay.dialogueSequence = new SequentialDisplayDialogue[1];
        sequentialDisplay.dialogueSequence[0] = new SequentialDisplayDialogue();
        sequentialDisplay.dialogueSequence[0].IDSequence = new string[dogDialogue.dialogue.Count];

        for (int i = 0; i < dogDialogue.dialogue.Count; i++)
        {
            sequentialDisplay.dialogueSequence[0].IDSequence[i] = "dialogue_" + i;
        }
    }

    public float GetDialogueTime()
    {
        return dialogueTime;
    }

    public void SetLevel(int level)
    {
        this.level = level;
    }
}
