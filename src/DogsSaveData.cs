using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dogs' part of a save slot: each dog's state (shared with DogDataSave.dogs while the slot
/// is loaded) and the equipment DogEquipHandler saves.
/// </summary>
[System.Serializable]
public class DogsSaveData
{
    public List<DogData> dogs = new List<DogData>();
    public int slots;
    public List<DogRace> passiveBuild = new List<DogRace>();
    public DogRace super;
}
