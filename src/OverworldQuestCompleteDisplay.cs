/*
 * At Start, places a quest-reward marker on this overworld element when its level is unlocked, its
 * world's full quest is complete, a save controller exists and the questReward dog is still
 * locked.
 */
using UnityEngine;

public class OverworldQuestCompleteDisplay : MonoBehaviour
{
    public OverworldElement overworldElement;
    public GameObject showQuestAvailable;
    public DogRace questReward;

    void Start()
    {
        if (overworldElement == null)
        {
            overworldElement = GetComponent<OverworldElement>();
        }
        // With no WorldDatabase, or with the level still locked, nothing is shown.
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
            if(WorldDatabase.instance.IsFullQuestComplete(overworldElement.world))
            {
                if(!DogDataSave.instance.IsDogUnlocked(questReward))
                {
                    // The marker is parented here and centred on this element; it is created once
                    // and never updated.
                    GameObject gameObject = Instantiate(showQuestAvailable);
                    gameObject.transform.parent = this.transform;
                    gameObject.transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
