/*
 * At Start, spawns a star rating centred on this overworld element for a completed level, using
 * the star count from the save controller. Nothing is shown without a save controller or a prefab,
 * or for a level that is not completed.
 */
using UnityEngine;

public class OverworldStarsDisplay : MonoBehaviour {
    public OverworldElement overworldElement;
    public OverworldStarsContainer prefab;
    void Start()
    {
        if (overworldElement == null)
        {
            overworldElement = GetComponent<OverworldElement>();
        }
        if (GameSaveDataController.instance != null )
        {
            if(!GameSaveDataController.instance.IsLevelCompleted(overworldElement.world, overworldElement.level))
            {
                return;
            }
            int stars = GameSaveDataController.instance.GetStarsInLevel(overworldElement.world, overworldElement.level);
            if (prefab != null)
            {
                OverworldStarsContainer gameObject = Instantiate(prefab);
                gameObject.SetStars(stars);
                gameObject.transform.parent = this.transform;
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
    }
}
