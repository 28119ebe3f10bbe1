/*
 * At Start, marks this overworld element when its level has a quest that is not yet complete and
 * whose giver level has been visited. The element's own level must be unlocked and a save
 * controller must exist. The marker is instantiated once, parented to this object and centred on
 * it. Nothing is rechecked later, so a change shows only at the next Start.
 */
using UnityEngine;

public class OverworldQuestDisplay : MonoBehaviour {
    public OverworldElement overworldElement;
    public GameObject showQuestAvailable;
    void Start()
    {
        if (overworldElement == null)
        {
            overworldElement = GetComponent<OverworldElement>();
        }
        if(WorldDatabase.instance != null)
        {
            if (!WorldDatabase.instance.IsLevelUnlocked(overworldElement.world, overworldElement.level))
            {
                return;
            }
        }
        else
        {
            return;
        }
        
        if (GameSaveDataController.instance != null )
        {
            QuestRecord questRecord = WorldDatabase.instance.GetQuestRecord(overworldElement.world, overworldElement.level);
            // The giver level must be visited before the quest shows, while completion is checked
            // for this element's own level.
            if ( questRecord != null && WorldDatabase.instance.IsLevelVisited(overworldElement.world, questRecord.questGiver) && !GameSaveDataController.instance.IsQuestComplete(overworldElement.world, overworldElement.level))
            {
                if (showQuestAvailable != null)
                {
                    GameObject gameObject = Instantiate(showQuestAvailable);
                    gameObject.transform.parent = this.transform;
                    gameObject.transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
