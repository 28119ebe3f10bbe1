/*
 * Spawns the player's equipped dogs at base positions and makes them bark at random for a short
 * time. A coroutine started in Start loads each non-None passive dog's actor asset through
 * Addressables, one at a time. It instantiates each loaded dog under this object at the passive
 * position with the same index, then does the same for the super dog at its own position,
 * collecting each DogActor. BarkAtEnemy arms a timer that Update runs down while calling CallBark
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;


public class DogsInBaseHandler : MonoBehaviour
{
    public static DogsInBaseHandler instance;

    [Header("Positions")]
    public Transform[] passiveDogsPos;
    public Transform superDogPos;

    List<DogActor> dogsAnim;
    public bool bark;
    public float minBarkTime = 1;
    float barkTimer;

    private void Awake()
    {
        // Set unconditionally, so the most recently awakened handler becomes the instance.
        instance = this;
    }

    void Start()
    {
        StartCoroutine(SpawnDogsOnBase());

    }

    IEnumerator SpawnDogsOnBase()
    {
        dogsAnim = new List<DogActor>();

        for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++)
        {
            if (DogEquipHandler.instance.passives[i] != DogRace.None)
            {
                var handle = Addressables.LoadAssetAsync<GameObject>(DogListPassive.instance.GetDogActor(DogEquipHandler.instance.passives[i]));
                yield return handle;
                if (handle.Status == AsyncOperationStatus.Succeeded)
                {
                    var dog = Instantiate(handle.Result, transform);
                    // passiveDogsPos needs an entry at every index of the passive list that holds
                    // a dog.
                    dog.transform.position = passiveDogsPos[i].position;

                    dogsAnim.Add(dog.GetComponent<DogActor>());
                }
            }
        }

        if (DogEquipHandler.instance.super != DogRace.None)
        {
            var handle = Addressables.LoadAssetAsync<GameObject>(DogListSuper.instance.GetDogActor(DogEquipHandler.instance.super));
            yield return handle;
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                var dog = Instantiate(handle.Result, transform);
                dog.transform.position = superDogPos.position;

                dogsAnim.Add(dog.GetComponent<DogActor>());
            }
        }
    }

    public void BarkAtEnemy()
    {
        bark = true;
        barkTimer = 0;
    }

    public void CallBark()
    {
        for (int i = 0; i < dogsAnim.Count; i++)
        {
            // Each dog has a 5% chance per call; called every frame for about 60 frames, each dog
            // barks about 3 times.
            if (Random.Range(0f, 1f) < 0.05f)
                dogsAnim[i].Bark();
        }
    }

    public void CallIdle()
    {
    }

    private void Update()
    {
        if (bark)
        {
            CallBark();
            barkTimer += Time.deltaTime;
            // Calling BarkAtEnemy while barking resets the timer to 0 and so extends the barking.
            if (barkTimer > minBarkTime)
            {
                bark = false;
                barkTimer = 0;
            }
        }
    }
}
