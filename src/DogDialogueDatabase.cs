using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the dogs' dialogues as the inspector fills "dialogues". GetRandomDialogue
/// picks one at random among the race's dialogues (of one dog level when a level is given); null
/// when there is none, and DogDialogueBuilder then shows nothing.
/// </summary>
public class DogDialogueDatabase : MonoBehaviour
{
    public static DogDialogueDatabase instance;

    public List<DogDialogue> dialogues;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    /// <param name="level">A dog level, or -1 for any level.</param>
    public DogDialogue GetRandomDialogue(DogRace race, int level = -1)
    {
        List<DogDialogue> candidates = new List<DogDialogue>();
        for (int i = 0; i < dialogues.Count; i++)
        {
            if (dialogues[i].race == race && (level == -1 || dialogues[i].level == level))
            {
                candidates.Add(dialogues[i]);
            }
        }
        if (candidates.Count == 0)
        {
            return null;
        }
        return candidates[Random.Range(0, candidates.Count)];
    }
}
