/*
 * Decides once, in Start, between a first-rescue setup and an already-rescued setup for one dog
 * race. If the save does not report the race as unlocked, it unlocks the race with the set name
 * and a value of 1, spawns the dog prefab here and toggles the success object sets. Otherwise it
 * spawns the alternative object and toggles the second pair of sets.
 */
using UnityEngine;

public class DogSpawn : MonoBehaviour
{
    [Header("Dog")]
    public DogRace dogRaceHere;
    public string dogName;
    public GameObject dogSpawnGameObject;

    [Header("Not Dog")]
    public GameObject objectToSpawnInstead;

    [Header("On Dog Success")]
    public GameObject[] thingsToActivate;
    public GameObject[] thingsToDeactivate;

    [Header("Dog already rescued")]
    public GameObject[] thingsToActivate2;
    public GameObject[] thingsToDeactivate2;

    // Start is called before the first frame update
    void Start()
    {
        if (!DogDataSave.instance.IsDogUnlocked(dogRaceHere))
        {
            DogDataSave.instance.UnlockDog(dogRaceHere, dogName, 1);

            // Both prefabs are optional and skipped when null; the clone is activated, so the
            // prefab may be stored inactive.
            if (dogSpawnGameObject != null)
                GameObject.Instantiate(dogSpawnGameObject, transform.position, Quaternion.identity).SetActive(true);

            for (int i = 0; i < thingsToActivate.Length; i++)
            {
                thingsToActivate[i].SetActive(true);
            }

            for (int i = 0; i < thingsToDeactivate.Length; i++)
            {
                thingsToDeactivate[i].SetActive(false);
            }
        }
        else
        {
            if (objectToSpawnInstead != null)
                GameObject.Instantiate(objectToSpawnInstead, transform.position, Quaternion.identity).SetActive(true);

            for (int i = 0; i < thingsToActivate2.Length; i++)
            {
                thingsToActivate2[i].SetActive(true);
            }

            for (int i = 0; i < thingsToDeactivate2.Length; i++)
            {
                thingsToDeactivate2[i].SetActive(false);
            }
        }
    }
}
