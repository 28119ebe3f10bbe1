using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One short dialogue a dog says, for DogDialogueDatabase: its lines in order, which
/// DogDialogueBuilder turns into DialogueStructure entries.
/// </summary>
[System.Serializable]
public class DogDialogue
{
    [System.Serializable]
    public class Line
    {
        [TextArea]
        public string dialogue;
        [Tooltip("Seconds the line stays on screen")]
        public float duration;
        public List<DialogueEffect> effects;
        [Tooltip("Must add a space at the end for this to work properly")]
        public bool separateBySpaces;
    }

    public DogRace race;
    [Tooltip("Dog level this dialogue belongs to")]
    public int level;
    public List<Line> dialogue;
}
