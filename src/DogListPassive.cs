using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Scene singleton listing the passive-skill dogs as the inspector fills "passiveDogs". A race
/// the list does not hold gives null (callers then try DogListSuper) and index -1.
/// </summary>
public class DogListPassive : MonoBehaviour
{
    public static DogListPassive instance;

    public List<DogRecord> passiveDogs;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public DogRecord GetDog(DogRace race)
    {
        int index = GetDogIndex(race);
        return index != -1 ? passiveDogs[index] : null;
    }

    /// <summary>
    /// Position of the race in passiveDogs (the equip menu's buttons follow the same order), or -1.
    /// </summary>
    public int GetDogIndex(DogRace race)
    {
        return passiveDogs.FindIndex(dog => dog.dogRace == race);
    }

    public bool HasDog(DogRace race)
    {
        return GetDogIndex(race) != -1;
    }

    public AssetReference GetDogRescueActor(DogRace race)
    {
        DogRecord dog = GetDog(race);
        return dog != null ? dog.dogRescueActor : null;
    }

    public AssetReference GetDogActor(DogRace race)
    {
        DogRecord dog = GetDog(race);
        return dog != null ? dog.dogActorAdress : null;
    }

    public UIHUDDogSkillStatus GetDogUISkill(DogRace race)
    {
        DogRecord dog = GetDog(race);
        return dog != null ? dog.uiSkillStatus : null;
    }
}
