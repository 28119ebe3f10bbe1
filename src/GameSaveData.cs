using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything one save slot keeps; GameSaveDataController writes it as one JSON file per slot.
/// lastSaveTicks (DateTime ticks, local time) picks the latest slot and playTime is in seconds.
/// randomizedDogs holds DogOrder's shuffled order when the game was started with randomized
/// rescues.
/// </summary>
[System.Serializable]
public class GameSaveData
{
    public long lastSaveTicks;
    public float playTime;
    public bool newGamePlus;
    public List<DogRace> randomizedDogs = new List<DogRace>();

    public PlayerCharacterSaveData playerCharacterData = new PlayerCharacterSaveData();
    public DogsSaveData dogsData = new DogsSaveData();
    public VanSaveData vanData = new VanSaveData();
    public List<LevelsData> levels = new List<LevelsData>();
    public optionsSaveData optionsData = new optionsSaveData();
    public List<AchievementSaveData> achievements = new List<AchievementSaveData>();
}
