using UnityEngine;

/// <summary>
/// One dog's saved state. levelsCompleted counts the levels the dog was used in (team-ups). A dog
/// unlocked without a name gets its breed name, which the equip screens read as "no custom name".
/// Also used by GameController.rescuedDogsInLevel for the dogs a level rescues.
/// </summary>
[System.Serializable]
public class DogData
{
    public DogRace race;
    public bool unlocked;
    public string dogName = "";
    public int dogLevel = 1;
    public int hearts;
    public int levelsCompleted;
    public bool newDog;
    public int renameCount;
}
