/*
 * Drops scrap at this position at a fixed interval while its tower is energized. When a
 * HordeSpawner exists, drops begin only after its horde has started.
 */
using UnityEngine;

public class LootLoopSpawner : MonoBehaviour
{
    public ActorTowerBehaviour towerBehaviour;

    public float timePerSpawn;
    float timeCounter;
    public int scrapAmount;

    [FMODUnity.EventRef]
    public string sfx_scrapGeneration;

    private void Update()
    {
        if (!towerBehaviour.energized)
        {
            // Losing energy restarts the interval; a horde that has not started only pauses it.
            timeCounter = 0;
            return;
        }

        if(HordeSpawner.instance != null && !HordeSpawner.instance.hordeStart)
        {
            return;
        }

        timeCounter += Time.deltaTime;
        // Strictly greater: with timePerSpawn 5, a drop happens on the first frame past 5 s.
        if(timeCounter > timePerSpawn)
        {
            timeCounter = 0;
            LootController.instance.DropScrap(scrapAmount, transform.position);
        }
    }
}
