/*
 * While the named objective is incomplete, each frame respawns every checker's enemy that is gone,
 * using that checker's own spawner, and stores the new instance. When ObjectiveSystem reports the
 * objective complete, the component disables itself.
 */
using UnityEngine;

public class RespawnUntilObjectiveSuccess : MonoBehaviour
{
    public string objectiveToComplete;

    public RespawningChecker[] checks;

    private void Update()
    {
        if (!ObjectiveSystem.instance.CheckObjectiveComplete(objectiveToComplete))
        {
            for (int i = 0; i < checks.Length; i++)
            {
                if (checks[i].objectToCheck == null)
                {
                    checks[i].objectToCheck = checks[i].spawner.Spawn();
                }
            }
        }
        else
        {
            this.enabled = false;
        }
    }
}

[System.Serializable]
public class RespawningChecker
{
    public GameObject objectToCheck;
    public SpawningSystem spawner;
}
