/*
 * Instantiates the actor prefab at a spawn transform, activates it and returns its GameObject, so
 * callers such as the respawn components can track it. Start falls back to this object's transform
 * when none is set, and spawnOnEnable spawns on every enable.
 */
using UnityEngine;

public class SpawningSystem : MonoBehaviour
{
    public ActorCharacterBehaviour objectToSpawn;
    public Transform spawnPoint;

    public bool spawnOnEnable = false;

    void Start()
    {
        if (spawnPoint == null)
        {
            spawnPoint = this.transform;
        }
    }

    void OnEnable()
    {
        if (spawnOnEnable)
        {
            Spawn();
        }
    }

    // This fuction holds the new gameObject, so it can be used outside
    public GameObject Spawn()
    {
        ActorCharacterBehaviour spawnedObject = Instantiate(objectToSpawn, spawnPoint.position, Quaternion.identity);
        spawnedObject.gameObject.SetActive(true);

        SpawnPoint spawnPointData = spawnPoint.GetComponent<SpawnPoint>();
        if (spawnPointData != null)
        {
            if (spawnedObject != null)
            {
                // When the transform carries a SpawnPoint, facing is set from its angle (over 90
                // faces left) before the point launches the actor.
                if (spawnPointData.proyectionAngle > 90)
                {
                    spawnedObject.FaceLeft();
                }
                else
                {
                    spawnedObject.FaceRight();
                }
            }
            spawnPointData.Spawn(spawnedObject);
        }

        return spawnedObject.gameObject;
    }
}
