/*
 * Holds an inspector-assigned array of dialogue entries and finds one by dialogID with a linear
 * scan, returning the first match or null.
 */
using UnityEngine;

public class DialogueList : MonoBehaviour
{
    public DialogueStructure[] list;

    public DialogueStructure GetDialogue(string dialogueID)
    {
        DialogueStructure returnDialogueStructure = null;

        for(int i=0; i< list.Length; i++)
        {
            if (list[i].dialogID == dialogueID)
            {
                returnDialogueStructure = list[i];
                break;
            }
        }

        return returnDialogueStructure;
    }
}
