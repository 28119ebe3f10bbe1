/*
 * Spawns the level's rescued dog as a child of this object, at its position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DogRescueSpawn : MonoBehaviour
{
    public DogRace race;

    private void Start()
    {
        // When GameController exists but lists no rescued dogs, nothing spawns. Without a
        // GameController, the inspector race is used.
        if(GameController.instance != null)
        {
            if(GameController.instance.rescuedDogsInLevel.Length > 0)
            {
                race = GameController.instance.rescuedDogsInLevel[0].race;
            }
            else
            {
                return;
            }
        }

        StartCoroutine(LoadReference());
    }

    IEnumerator LoadReference()
    {
        AssetReference ar = null;
        // The rescue actor lookup tries the passive list, then the super list. A missing reference
        // or a failed load leaves nothing spawned.
        if (DogListPassive.instance != null)
        {
            ar = DogListPassive.instance.GetDogRescueActor(race);
        }

        if (ar == null && DogListSuper.instance != null)
        {
            ar = DogListSuper.instance.GetDogActorRescue(race);
        }

        if (ar != null)
        {
            AsyncOperationHandle<GameObject> handle = Addressables.LoadAssetAsync<GameObject>(ar);
            yield return handle;
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                GameObject dog = Instantiate(handle.Result, transform);
                dog.transform.position = transform.position;
            }
        }
    }
}
