/*
 * Queues the rest of a dialogue sequence from a given line: SetCurrentSequence finds the ID list
 * holding that dialogue ID and hands DialogueUI each entry from that position on, resolved through
 * the DialogueList on the same GameObject. Disabling the component can cancel all dialogue.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueSequentialDisplay : MonoBehaviour
{
    public SequentialDisplayDialogue[] dialogueSequence;
    public bool cancelDialogueOnDisable = true;

    private int currentSequence = -1;
    private int currentSequenceIndex = -1;

    DialogueList dialogueList;

    private void Awake()
    {
        dialogueList = GetComponent<DialogueList>();

        // Awake throws when no DialogueList sits on the same GameObject.
        if(dialogueList == null)
        {
            throw new System.Exception();
        }
    }

    public void SetCurrentSequence(string dialogueID)
    {
        FindSequence(dialogueID);

    }

    //finds the current sequence that is being played, enqueues the rest of the sequence in the dialogue UI
    void FindSequence(string dialogueID)
    {
        // The inner break ends only that sequence's scan, so if the ID appears in several
        // sequences the last one wins; with no match the previous values are kept.
        for (int i = 0; i < dialogueSequence.Length; i++)
        {
            for(int j=0; j < dialogueSequence[i].IDSequence.Length;j++)
            {
                if(dialogueID == dialogueSequence[i].IDSequence[j])
                {
                    currentSequence = i;
                    currentSequenceIndex = j;
                    break;
                }
            }
        }

        List<DialogueStructure> tempDialogueList = new List<DialogueStructure>();

        // The queue starts at the matched ID itself: the sequence ["a","b","c"] with "b" gives [b,
        // c], and an ID missing from DialogueList is queued as null.
        for (int i = currentSequenceIndex; i < dialogueSequence[currentSequence].IDSequence.Length; i++)
        {
            tempDialogueList.Add(dialogueList.GetDialogue(dialogueSequence[currentSequence].IDSequence[i]));
        }

        DialogueUI.instance.SetDialogueQueue(tempDialogueList);
    }

    void OnDisable()
    {
        if(cancelDialogueOnDisable && DialogueUI.instance != null)
        {
            DialogueUI.instance.CancelAllDialogue();
        }
    }
}

[System.Serializable]
public class SequentialDisplayDialogue
{
    public string[] IDSequence;
}
