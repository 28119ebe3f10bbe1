using UnityEngine;

/// <summary>
/// The side quest of the level: its record in WorldDatabase, whether the required dogs are
/// equipped and whether it was completed before. GameController.quest holds it; victory gives
/// itemObtained when the quest item was picked up.
/// </summary>
public class QuestController : MonoBehaviour
{
    public static QuestController instance;

    public ItemCategories itemObtained;

    [System.NonSerialized]
    public QuestRecord questRecord;

    public bool completed;
    public bool conditionsFulfilled;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        questRecord = WorldDatabase.instance.GetQuestRecord();
        if (questRecord != null)
        {
            itemObtained = questRecord.itemType;
            completed = questRecord.completed;
        }
        Evaluate();
    }

    /// <summary>
    /// Same pattern as StarController: the conditions are read again on each call. They are
    /// fulfilled when every dog the quest asks for (the shuffled ones when the dog order is
    /// randomized) is equipped. The quest passes when they are and its item has been picked up.
    /// </summary>
    public bool Evaluate()
    {
        conditionsFulfilled = false;

        if (questRecord != null)
        {
            DogRace[] conditions = DogOrder.instance.randomized ? questRecord.randomizedConditions : questRecord.conditions;

            conditionsFulfilled = true;
            for (int i = 0; i < conditions.Length; i++)
            {
                if (conditions[i] != DogRace.none && DogEquipHandler.instance.CheckEquippedPassives(conditions[i]) < 0)
                {
                    conditionsFulfilled = false;
                    break;
                }
            }
        }

        return conditionsFulfilled && GameController.instance.GetQuestItem() > 0;
    }
}
