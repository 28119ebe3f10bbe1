/*
 * Shows an NPC reminder panel with a portrait, a greeting and a message. Start indexes the
 * serialized character forms by npc, so reminders work only after Start has run. CallReminder uses
 * the text keys it is given or the npc's first stored ones. CheckQuest picks the npc from the
 * current world and the entry from how many quests are finished there. Both only fill the panel,
 * then activate it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UI_OverworldReminders : MonoBehaviour
{
    public static UI_OverworldReminders instance;

    #region properties
    [Header("UI")]
    public GameObject container;

    public Image img_characterImage;
    public Text txt_greeting;
    public Text txt_message;

    public OverworldReminderForm[] characters;

    Dictionary<npcs, OverworldReminderForm> dictionary;

    #endregion
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Dictionary.Add throws on a duplicate key, so each npc may have only one form.
        dictionary = new Dictionary<npcs, OverworldReminderForm>();

        for(int i = 0; i < characters.Length; i++)
        {
            dictionary.Add(characters[i].npc, characters[i]);
        }
    }

    #region calling/checking
    /// <summary>
    /// An npc without a form throws on lookup. A null, empty or whitespace greeting or message
    /// falls back to the npc's first stored key.
    /// </summary>
    public void CallReminder(npcs npc, string greeting, string msg)
    {
        img_characterImage.sprite = dictionary[npc].image;

        if (!string.IsNullOrWhiteSpace(greeting))
            txt_greeting.text = TextDatabase.GetText(greeting);
        else
            txt_greeting.text = TextDatabase.GetText(dictionary[npc].reminderGreetings[0]);

        if (!string.IsNullOrWhiteSpace(msg))
            txt_message.text = TextDatabase.GetText(msg);
        else
            txt_message.text = TextDatabase.GetText(dictionary[npc].reminderMessages[0]);

        Animate();
    }

    public void CheckQuest()
    {
        // The reminder index is completed quests minus one. With 3 quests done, entry 2 is shown.
        // When the index falls outside the array, the previous text is kept.
        int totalCompleted = GameSaveDataController.instance.GetCompletedQuestsInWorld(GeneralGameController.instance.currentWorld);
        // Only worlds 2, 3 and 4 have an npc here; any other world opens the panel with whatever
        // it last showed.
        switch (GeneralGameController.instance.currentWorld)
        {
            case GameWorlds.world2:
                img_characterImage.sprite = dictionary[npcs.terrie].image;
                if (totalCompleted > 0 && totalCompleted - 1 < dictionary[npcs.terrie].reminderGreetings.Length)
                    txt_greeting.text = TextDatabase.GetText(dictionary[npcs.terrie].reminderGreetings[totalCompleted - 1]);
                if (totalCompleted > 0 && totalCompleted - 1 < dictionary[npcs.terrie].reminderMessages.Length)
                    txt_message.text = TextDatabase.GetText(dictionary[npcs.terrie].reminderMessages[totalCompleted - 1]);

                break;

            case GameWorlds.world3:
                img_characterImage.sprite = dictionary[npcs.goldie].image;
                if (totalCompleted > 0 && totalCompleted - 1 < dictionary[npcs.goldie].reminderGreetings.Length)
                    txt_greeting.text = TextDatabase.GetText(dictionary[npcs.goldie].reminderGreetings[totalCompleted - 1]);
                if (totalCompleted > 0 && totalCompleted - 1 < dictionary[npcs.goldie].reminderMessages.Length)
                    txt_message.text = TextDatabase.GetText(dictionary[npcs.goldie].reminderMessages[totalCompleted - 1]);
                break;

            case GameWorlds.world4:
                img_characterImage.sprite = dictionary[npcs.agentDog].image;
                if (totalCompleted > 0 && totalCompleted - 1 < dictionary[npcs.agentDog].reminderGreetings.Length)
                    txt_greeting.text = TextDatabase.GetText(dictionary[npcs.agentDog].reminderGreetings[totalCompleted - 1]);
                if (totalCompleted > 0 && totalCompleted - 1 < dictionary[npcs.agentDog].reminderMessages.Length)
                    txt_message.text = TextDatabase.GetText(dictionary[npcs.agentDog].reminderMessages[totalCompleted - 1]);

                break;
        }

        Animate();
    }

    #endregion

    #region animation
    void Animate()
    {
        container.SetActive(true);
    }
    #endregion
}

/// <summary>
/// Per-npc data: CheckQuest indexes the greeting and message keys by completed quests minus one,
/// and CallReminder falls back to their first entries.
/// </summary>
[System.Serializable]
public class OverworldReminderForm
{
    public npcs npc;
    public Sprite image;
    public string[] reminderGreetings;

    [TextArea]
    public string[] reminderMessages;
}

/// <summary>
/// Pairs an npc with greeting and message keys, shaped like CallReminder's arguments.
/// </summary>
[System.Serializable]
public class ReminderForm
{
    public npcs npc;
    public string greeting;

    public string message;
}
