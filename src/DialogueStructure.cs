/*
 * Serializable data for one dialogue line, found by dialogID through DialogueList: its text in
 * several languages, the speaker's name and portraits, timing, audio, text effects and font
 * modifiers, a priority and side, and GameObjects to enable during or after the line.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DialogueStructure
{
    public string dialogID;
    [TextArea]
    public string dialogueText;
    [TextArea]
    public string referenceText; 
    public DialogueLanguage[] otherLanguages;

    public string characterName;
    public Sprite characterShot;

    public float delay;
    public float duration;

    public AudioClip voiceOver;
    public AudioClip extraSoundEffect;

    public DialogueEffect[] effects;

    public DialoguePriority priority;

    [Tooltip("This overwrites dialogue effects")]
    public FontModifier[] fontModifier;
    [Tooltip("Must add a space at the end for this to work properly")]
    public bool separateBySpaces;

    public DialogueSide side;
    public Sprite otherSideCharacterShot;

    public List<GameObject> objectsToEnableOnDialogue;
    public List<GameObject> objectsToEnableAfterDialogue;
}
