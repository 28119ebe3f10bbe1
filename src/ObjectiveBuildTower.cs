/*
 * Completes objectiveId and destroys itself once ObjectiveSystem has recorded at least amount
 * towers of the towerToBuild type. check flips every frame, so the test runs on alternate frames.
 */
using UnityEngine;

public class ObjectiveBuildTower : MonoBehaviour
{
    public string objectiveId;
    public TowerDefTowerDatabase.Towers towerToBuild;
    public int amount = 1;

    private bool check = false;

    // Update is called once per frame
    void Update()
    {
        if (check)
        {
            if(ObjectiveSystem.instance != null)
            {
                if(ObjectiveSystem.instance.CheckBuiltTowers(towerToBuild, amount))
                {
                    ObjectiveSystem.instance.CompleteObjective(objectiveId);
                    Destroy(gameObject);
                }
            }
        }

        check = !check;
    }
}
