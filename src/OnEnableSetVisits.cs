/*
 * On enable, records a visit to the configured level in the world database, then writes the
 * configured visit count into save data.
 */
using UnityEngine;

public class OnEnableSetVisits : MonoBehaviour
{
    public GameWorlds world;
    public GameLevels level;
    public int visits;

    void OnEnable()
    {
        if (WorldDatabase.instance != null)
        {
            WorldDatabase.instance.VisitLevel(world, level);
        }

        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.SetVisitLevel(world, level, visits);
        }
    }
}
