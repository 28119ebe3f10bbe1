/*
 * Loads the rescue actor prefab for a dog race through Addressables and shows an instance at this
 * object's position for timeToDestroyPreload seconds. It then destroys that instance and,
 * timeToDeactivate seconds later, destroys this object too. The race comes from the level's first
 * rescued dog when GameController lists one; otherwise the inspector value is kept.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;

public class PreloadDogRescueAddressable : MonoBehaviour
{
    public DogRace race;

    float timeToDestroyPreload = 1;
    float timeToDeactivate = 1;

    GameObject preloadTracker;

    void Start()
    {
        if(GameController.instance != null)
        {
            if(GameController.instance.rescuedDogsInLevel.Length > 0)
            {
                race = GameController.instance.rescuedDogsInLevel[0].race;
            }
        }

        LoadReference();
    }

    void LoadReference()
    {
        AssetReference refer = null;

        if (DogListPassive.instance != null)
        {
            refer = DogListPassive.instance.GetDogRescueActor(race);
        }

        // DogListSuper is asked only when the passive list is missing or has no reference for the
        // race. If neither gives one, nothing is loaded and this object is never destroyed.
        if (refer == null)
        {
            if (DogListSuper.instance != null)
            {
                refer = DogListSuper.instance.GetDogActorRescue(race);
            }
        }


        if (refer != null)
        {
            Addressables.LoadAssetAsync<GameObject>(refer).Completed += OnLoadDone;
        }
    }

    void OnLoadDone(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<GameObject> obj)
    {
        // The instance is parented to this object, so destroying this object also removes it.
        var result = Instantiate(obj.Result, transform);

        result.transform.position = transform.position;

        preloadTracker = result;

        StartCoroutine(DestroyPreload());
    }

    IEnumerator DestroyPreload()
    {
        yield return new WaitForSeconds(timeToDestroyPreload);

        Destroy(preloadTracker);
        StartCoroutine(DestroyMe());
    }

    IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(timeToDeactivate);

        Destroy(gameObject);
    }
}
