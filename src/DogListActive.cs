using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton listing, for each of the four active-skill slots, the dogs that can fill it, as
/// the inspector fills activeDogs_skill1..4. Slots are numbered from 0 (skill1) to 3 (skill4); an
/// unknown slot or a race the slot's list does not hold gives null and index -1.
/// </summary>
public class DogListActive : MonoBehaviour
{
    public static DogListActive instance;

    public List<DogRecord> activeDogs_skill1;
    public List<DogRecord> activeDogs_skill2;
    public List<DogRecord> activeDogs_skill3;
    public List<DogRecord> activeDogs_skill4;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public DogRecord GetDog(DogRace race, int skillIndex)
    {
        int index = GetDogIndex(skillIndex, race);
        return index != -1 ? GetSkillList(skillIndex)[index] : null;
    }

    /// <summary>
    /// Position of the race in the slot's list (the equip menu's buttons follow the same order),
    /// or -1.
    /// </summary>
    public int GetDogIndex(int skillIndex, DogRace race)
    {
        List<DogRecord> dogs = GetSkillList(skillIndex);
        return dogs != null ? dogs.FindIndex(dog => dog.dogRace == race) : -1;
    }

    private List<DogRecord> GetSkillList(int skillIndex)
    {
        switch (skillIndex)
        {
            case 0:
                return activeDogs_skill1;
            case 1:
                return activeDogs_skill2;
            case 2:
                return activeDogs_skill3;
            case 3:
                return activeDogs_skill4;
            default:
                return null;
        }
    }
}
