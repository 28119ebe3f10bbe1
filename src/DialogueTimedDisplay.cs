/*
 * Shows dialogue at set times: each unpaused frame adds deltaTime to a counter, and each entry
 * whose displayTime the counter has passed is shown once through DialogueUI, then, if a
 * DialogueSequentialDisplay is attached, its sequence is queued.
 */
using UnityEngine;

public class DialogueTimedDisplay : MonoBehaviour
{
    public TimedDisplayDialogue[] dialogueTimes;

    DialogueList dialogueList;
    DialogueSequentialDisplay dialogueSequentialDisplay;

    private float timeCounter;

    private void Awake()
    {
        dialogueList = GetComponent<DialogueList>();
        dialogueSequentialDisplay = GetComponent<DialogueSequentialDisplay>();

        if(dialogueList == null)
        {
            throw new System.Exception();
        }
    }

    private void OnEnable()
    {
        for(int i=0; i<dialogueTimes.Length;i++)
        {
            dialogueTimes[i].displayed = false;
        }
    }

    void Update()
    {
        //dont count when paused
        if (GeneralGameController.instance.IsPaused()) return;

        timeCounter += Time.deltaTime;

        for (int i=0; i < dialogueTimes.Length; i++)
        {
            // The comparison is strict, so with displayTime 2 the entry fires on the first frame
            // the counter exceeds 2; OnEnable clears the displayed flags but not the counter.
            if (dialogueTimes[i].displayTime < timeCounter && !dialogueTimes[i].displayed)
            {
                dialogueTimes[i].displayed = true;
                DialogueUI.instance.SetDialogue(dialogueList.GetDialogue(dialogueTimes[i].dialogueID));


                if (dialogueSequentialDisplay != null)
                {
                    dialogueSequentialDisplay.SetCurrentSequence(dialogueTimes[i].dialogueID);
                }
            }
        }
    }
}
