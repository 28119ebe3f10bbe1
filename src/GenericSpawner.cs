/*
 * Spawns characters on schedules counted in physics steps, one schedule per spawner. Each
 * FixedUpdate advances every spawner's counter; when the counter reaches the next entry in
 * spawningFrames, the spawner spawns once and moves on to the following entry. A looping spawner
 * restarts its schedule after the last entry.
 */
using UnityEngine;

public class GenericSpawner : MonoBehaviour
{
    public ActorCharacterSpawner[] spawners;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i].frameCounter++;
            // At most one spawn per spawner per step. With loop on and frames {50, 100}, spawns
            // happen at steps 50 and 100, then the counter resets and the next spawn comes 50
            // steps later. Without loop, spawning stops once index passes the end.
            if (spawners[i].index < spawners[i].spawningFrames.Length)
            {
                // frameCounter goes up once per step, so spawningFrames values are counted in
                // physics steps.
                if (spawners[i].spawningFrames[spawners[i].index] <= spawners[i].frameCounter)
                {
                    SpawnEnemy(spawners[i], spawners[i].spawnPoint);
                    spawners[i].index++;

                    if (spawners[i].loop && spawners[i].index >= spawners[i].spawningFrames.Length)
                    {
                        spawners[i].frameCounter = 0;
                        spawners[i].index = 0;
                    }
                }
            }
        }
    }

    public GameObject SpawnEnemy(ActorCharacterSpawner acs, Transform spawnPoint)
    {
        ActorCharacterBehaviour actor = Instantiate(acs.character, spawnPoint.position, Quaternion.identity);
        actor.gameObject.SetActive(true);

        // Facing is applied, and Spawn is called, only when the spawn point has a SpawnPoint
        // component; faceLeft takes precedence over faceRight.
        SpawnPoint sp = spawnPoint.GetComponent<SpawnPoint>();
        if(sp != null)
        {
            if(actor != null)
            {
                if (acs.faceLeft)
                {
                    actor.FaceLeft();
                }
                else if(acs.faceRight)
                {
                    actor.FaceRight();
                }
            }
            sp.Spawn(actor);
        }

        return actor.gameObject;
    }
}

[System.Serializable]
public class ActorCharacterSpawner
{
    public Transform spawnPoint;
    public ActorCharacterBehaviour character;

    public int[] spawningFrames;
    /// <summary>
    /// Runtime progress is kept in properties, which Unity does not serialize, so these stay out of
    /// the inspector data.
    /// </summary>
    public int frameCounter { get; set; }
    public int index { get; set; }

    public bool loop;

    public bool faceLeft;
    public bool faceRight;
}
