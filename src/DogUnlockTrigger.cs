/*
 * Keeps a single instance alive across scene loads that records dog races in a list, appending
 * duplicates as given. A later copy destroys its own object, and Destroy() clears the static
 * reference before destroying this one.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogUnlockTrigger : MonoBehaviour
{
    public static DogUnlockTrigger instance;

    public List<DogRace> unlockedDogs;

    private void Awake()
    {
        unlockedDogs = new List<DogRace>();

        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetUnlockedDog(DogRace race)
    {
        unlockedDogs.Add(race);
    }

    public void Destroy()
    {
        instance = null;
        Destroy(gameObject);
    }
}
