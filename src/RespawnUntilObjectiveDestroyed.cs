/*
 * While the watched object exists, each frame respawns the tracked enemy through its spawner
 * whenever it is gone, and stores the new instance. Once the watched object is destroyed, the
 * component disables itself.
 */
using UnityEngine;

public class RespawnUntilObjectiveDestroyed : MonoBehaviour
{
    public GameObject gameObjectToCheck;
    public RespawningEnemyChecker checks;

    private void Update()
    {
        if (gameObjectToCheck != null)
        {
            if (checks.objectToCheck == null)
            {
                checks.objectToCheck = checks.spawner.Spawn();
            }
        }
        else
        {
            this.enabled = false;
        }
    }
}

[System.Serializable]
public class RespawningEnemyChecker
{
    public GameObject objectToCheck;
    public SpawningSystem spawner;
}
