/*
 * Spawns a rescue dog at a given point and hands it to that point's SpawnPoint component. The race
 * comes from the first rescued dog listed by GameController when there is one, otherwise from the
 * inspector field.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DogPointSpawner : MonoBehaviour
{
    public Transform spawnPoint;
    public DogRace race;

    // Start is called before the first frame update
    void Start()
    {
        if (GameController.instance != null)
        {
            if (GameController.instance.rescuedDogsInLevel.Length > 0)
            {
                race = GameController.instance.rescuedDogsInLevel[0].race;
            }
        }

        StartCoroutine(LoadReference(race, spawnPoint));
    }

    /// <summary>
    /// Looks the rescue actor up in the passive list first and falls back to the super list only
    /// when that yields nothing. If neither has it, or loading fails, nothing spawns.
    /// </summary>
    System.Collections.IEnumerator LoadReference(DogRace race, Transform spawnPoint)
    {
        AssetReference ar = null;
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
                GameObject dog = Instantiate(handle.Result);
                dog.transform.position = spawnPoint.position;

                ActorCharacterBehaviour actor = dog.GetComponent<ActorCharacterBehaviour>();
                // Spawn is called only when the spawn point carries a SpawnPoint. The dog is
                // placed at the point's position either way.
                SpawnPoint point = spawnPoint.GetComponent<SpawnPoint>();
                if (point != null)
                {
                    point.Spawn(actor);
                }
            }
        }
    }
}
