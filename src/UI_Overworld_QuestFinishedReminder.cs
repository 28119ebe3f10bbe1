/*
 * Announces a world's reward dog once all of that world's quests are done. Start compares the
 * completed quest count with the world's total. On a match, a coroutine fills the panel from this
 * world's form. Update then opens the panel on the first frame when no overworld interaction is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Overworld_QuestFinishedReminder : MonoBehaviour
{
    #region properties
    [Header("UI")]
    public GameObject container;

    public Text txt_title;
    public Text txt_comment;
    public Text txt_dogReward;
    public Image img_dogImage;

    public QuestCompletedReminderForm[] questForms;
    #endregion

    GameWorlds world;

    bool show;

    void Start()
    {
        world = GeneralGameController.instance.currentWorld;

        int completed = GameSaveDataController.instance.GetCompletedQuestsInWorld(world);
        int total = WorldDatabase.instance.GetQuestTotal(world);

        if (completed == total)
        {
            StartCoroutine(SetWorldParameters());
        }
    }

    IEnumerator SetWorldParameters()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        QuestCompletedReminderForm questForm = null;

        for (int i =0; i < questForms.Length; i++)
        {
            if(world == questForms[i].world)
            {
                questForm = questForms[i];
                break;
            }
        }

        // If there is no form for this world, or the reward dog is already unlocked, the panel
        // stays closed.
        if (questForm == null)
        {
            yield break;
        }

        if (DogDataSave.instance.IsDogUnlocked(questForm.race))
        {
            yield break;
        }

        // The form's npc sprites appear straight away, before the panel opens.
        questForm.npcSprites.SetActive(true);
        img_dogImage.sprite = questForm.dogReward;

        txt_title.text = TextDatabase.GetText(questForm.questTitle);
        txt_comment.text = TextDatabase.GetText(questForm.completedComment);
        txt_dogReward.text = TextDatabase.GetText(questForm.rewardText);

        show = true;
    }

    void Update()
    {
        // show is set at most once per Start, so the panel opens at most once.
        if(show && !OverworldInteraction.instance.interacting)
        {
            container.SetActive(true);
            show = false;
        }
    }
}

[System.Serializable]
public class QuestCompletedReminderForm
{
    public GameWorlds world;
    public DogRace race;
    public GameObject npcSprites;
    public Sprite dogReward;
    public string questTitle;
    public string completedComment;
    public string rewardText;
}
