/*
 * Steps a crop field through a list of harvest stages, checking every 0.2 seconds whether the item
 * count from GameController has reached the current stage's amountToHarvest. When it has, the
 * stage's objects are toggled and the index advances. SetHarvest then clears the field through
 * CropsController, loads the next stage's yield ranges and respawns crops one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CropRotation : MonoBehaviour
{
    private float checkIntervals = 0.2f;
    private float checkIntervalsCounter;

    private CropsController cropController;
    public List<CropHarvest> harvest;
    private int harvestIndex;

    private void Start()
    {
        cropController = GetComponent<CropsController>();
        harvestIndex = 0;
        // Start expects harvest to hold at least one stage.
        SetHarvest(harvestIndex);
    }

    private void Update()
    {
        checkIntervalsCounter += Time.deltaTime;
        if(checkIntervalsCounter < checkIntervals)
        {
            return;
        }
        checkIntervalsCounter = 0;

        //if we reached next target -> harvest
        if(harvestIndex < harvest.Count)
        {
            // With thresholds [10, 25], reaching 10 items finishes stage 0 and loads stage 1.
            // Reaching 25 finishes stage 1, after which harvestIndex equals Count and the checks
            // stop.
            if(GameController.instance.GetItem() >= harvest[harvestIndex].amountToHarvest)
            {
                //setup back interactions on harvested
                SetupStuff();

                //change to next harvest
                harvestIndex = harvestIndex + 1;

                if (harvestIndex < harvest.Count)
                {
                    SetHarvest(harvestIndex);
                }
            }
        }
    }

    private void SetupStuff()
    {
        // Reads harvest[harvestIndex], so it must run before Update advances the index.
        for (int x = 0; x < harvest[harvestIndex].activateOnHarvested.Count; x++)
        {
            harvest[harvestIndex].activateOnHarvested[x].SetActive(true);
        }

        for (int y = 0; y < harvest[harvestIndex].deactivateOnHarvested.Count; y++)
        {
            harvest[harvestIndex].deactivateOnHarvested[y].SetActive(false);
        }
    }

    private void SetHarvest(int index)
    {
        //remove old crops
        cropController.DespawnCrops();

        cropController.spawnGoodYield = harvest[index].goodCropYield;
        cropController.spawnBadYield = harvest[index].badCropYield;

        // SpawnCrops clears the reseeding flag that DespawnCrops sets when it begins.
        StartCoroutine(WaitToReap());
    }

    IEnumerator WaitToReap()
    {
        yield return new WaitForSeconds(1f);

        StartCoroutine(cropController.SpawnCrops());
    }
}

[System.Serializable]
public class CropHarvest
{
    public int amountToHarvest;
    public Vector2Int goodCropYield;
    public Vector2Int badCropYield;
    public List<GameObject> activateOnHarvested;
    public List<GameObject>deactivateOnHarvested;
}
