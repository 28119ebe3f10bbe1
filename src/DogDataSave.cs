using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton with each dog's saved state. While a slot is in use, dogs is the slot's
/// own list (GameSaveDataController hands it over), so changes go with the slot's next save.
/// A dog counts as unlocked only when its entry says so: a use can be recorded for a dog not
/// unlocked yet (TJuan's sticker count, quest dogs).
/// </summary>
public class DogDataSave : MonoBehaviour
{
    public static DogDataSave instance;

    public List<DogData> dogs = new List<DogData>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            if (GameSaveDataController.instance != null && GameSaveDataController.instance.loaded)
            {
                dogs = GameSaveDataController.instance.gameSaveData.dogsData.dogs;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns null for a dog with no saved state.
    /// </summary>
    public DogData GetDogData(DogRace race)
    {
        for (int i = 0; i < dogs.Count; i++)
        {
            if (dogs[i].race == race)
            {
                return dogs[i];
            }
        }
        return null;
    }

    DogData GetOrAddDogData(DogRace race)
    {
        DogData data = GetDogData(race);
        if (data == null)
        {
            data = new DogData();
            data.race = race;
            dogs.Add(data);
        }
        return data;
    }

    /// <summary>
    /// The breed name from the dog lists; the equip screens read a saved name equal to it as "no
    /// custom name".
    /// </summary>
    string GetBreedName(DogRace race)
    {
        DogRecord record = null;
        if (DogListPassive.instance != null)
        {
            record = DogListPassive.instance.GetDog(race);
        }
        if (record == null && DogListSuper.instance != null)
        {
            record = DogListSuper.instance.GetDog(race);
        }
        return record != null ? record.dogRaceName : race.ToString();
    }

    public bool IsDogUnlocked(DogRace race)
    {
        DogData data = GetDogData(race);
        return data != null && data.unlocked;
    }

    /// <summary>
    /// An empty name gives the breed name. A dog already unlocked keeps its state.
    /// </summary>
    public void UnlockDog(DogRace race, string dogName = "", int dogLevel = 1)
    {
        DogData data = GetOrAddDogData(race);
        if (data.unlocked)
        {
            return;
        }

        data.unlocked = true;
        data.newDog = true;
        data.dogName = string.IsNullOrEmpty(dogName) ? GetBreedName(race) : dogName;
        data.dogLevel = dogLevel;
    }

    public string GetDogName(DogRace race)
    {
        DogData data = GetDogData(race);
        return data != null ? data.dogName : GetBreedName(race);
    }

    public void SetDogName(DogRace race, string dogName)
    {
        DogData data = GetDogData(race);
        if (data != null)
        {
            data.dogName = dogName;
            data.renameCount++;
        }
    }

    /// <summary>
    /// A dog with no saved state is at level 1.
    /// </summary>
    public int GetDogLevel(DogRace race)
    {
        DogData data = GetDogData(race);
        return data != null ? data.dogLevel : 1;
    }

    public void LevelUpDog(DogRace race)
    {
        DogData data = GetDogData(race);
        if (data != null)
        {
            data.dogLevel++;
        }
    }

    public void AddHeart(DogRace race)
    {
        DogData data = GetDogData(race);
        if (data != null)
        {
            data.hearts++;
        }
    }

    /// <summary>
    /// Counts one more level the dog was used in.
    /// </summary>
    public void SetDogUsed(DogRace race)
    {
        GetOrAddDogData(race).levelsCompleted++;
    }

    /// <summary>
    /// Sets the use count outright.
    /// </summary>
    public void SetDogUsed(DogRace race, int uses)
    {
        GetOrAddDogData(race).levelsCompleted = uses;
    }

    public int GetDogUses(DogRace race)
    {
        DogData data = GetDogData(race);
        return data != null ? data.levelsCompleted : 0;
    }

    public bool IsDogNew(DogRace race)
    {
        DogData data = GetDogData(race);
        return data != null && data.newDog;
    }

    public void SetDogNotNew(DogRace race)
    {
        DogData data = GetDogData(race);
        if (data != null)
        {
            data.newDog = false;
        }
    }

    /// <summary>
    /// Writes the slot in use (the dogs go with it).
    /// </summary>
    public void SaveData()
    {
        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.SaveData();
        }
    }
}
