using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Scene singleton listing the super-skill dogs as the inspector fills "superDogs". A race the
/// list does not hold gives null and index -1.
/// </summary>
public class DogListSuper : MonoBehaviour
{
    public static DogListSuper instance;

    public List<DogRecord> superDogs;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public DogRecord GetDog(DogRace race)
    {
        int index = GetDogIndex(race);
        return index != -1 ? superDogs[index] : null;
    }

    /// <summary>
    /// Position of the race in superDogs (the equip menu's buttons follow the same order), or -1.
    /// </summary>
    public int GetDogIndex(DogRace race)
    {
        return superDogs.FindIndex(dog => dog.dogRace == race);
    }

    public AssetReference GetDogActorRescue(DogRace race)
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
