/*
 * Shuffles the game's dog order while keeping chosen dogs at fixed spots or inside fixed index
 * ranges, and reports which dog now stands where a given original dog stood. Awake copies the
 * three listed orders (turrets, skills, supers) into the final lists. Randomize or
 * LoadRandomizedList then builds finalOrder, splits it back into the three final lists and calls
 * WorldDatabase.SetRandomizedQuestConditions. ResetValues restores the listed orders.
 * GetRamdomizedRace needs originalOrderDictionary, which only Randomize and LoadRandomizedList
 * build, so one of them must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogOrder : MonoBehaviour
{
    public static DogOrder instance;

    [Header("Base game order")]
    public List<DogRace> originalOrder;

    [Header("These wont change if randomized")]
    public List<DogRace> fixedDogs;
    public List<DogOrderRandomRange> fixedRangedDogs;

    [Header("Listed Order")]
    public List<DogRace> dogTurretsOrder;
    public List<DogRace> dogSkillsOrder;
    public List<DogRace> dogSupersOrder;
    /// <summary>
    /// Each maps a race to its index in the matching listed order. The shown code uses them only to
    /// test which category a race belongs to.
    /// </summary>
    Dictionary<DogRace, int> dogTurretsOrderDictionary;
    Dictionary<DogRace, int> dogSkillsOrderDictionary;
    Dictionary<DogRace, int> dogSupersOrderDictionary;

    public List<DogRace> finalDogTurretsOrder;
    public List<DogRace> finalDogSkillsOrder;
    public List<DogRace> finalDogSuperssOrder;

    [Header("Final order")]
    public List<DogRace> finalOrder;
    Dictionary<DogRace, int> originalOrderDictionary;
    Dictionary<DogRace, int> finalOrderDictionary;

    public bool randomized;

    
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        finalDogTurretsOrder = new List<DogRace>();
        finalDogSkillsOrder = new List<DogRace>();
        finalDogSuperssOrder = new List<DogRace>();

        dogTurretsOrderDictionary = new Dictionary<DogRace, int>();
        dogSkillsOrderDictionary = new Dictionary<DogRace, int>();
        dogSupersOrderDictionary = new Dictionary<DogRace, int>();
        // The final lists start as copies of the listed orders, so before any randomizing they
        // match the inspector lists. Dictionary.Add throws on a repeated key, so each listed order
        // must hold distinct races.
        for (int i = 0; i < dogTurretsOrder.Count; i++)
        {
            finalDogTurretsOrder.Add(dogTurretsOrder[i]);
            dogTurretsOrderDictionary.Add(dogTurretsOrder[i], i);
        }
        for (int i = 0; i < dogSkillsOrder.Count; i++)
        {
            finalDogSkillsOrder.Add(dogSkillsOrder[i]);
            dogSkillsOrderDictionary.Add(dogSkillsOrder[i], i);
        }
        for (int i = 0; i < dogSupersOrder.Count; i++)
        {
            finalDogSuperssOrder.Add(dogSupersOrder[i]);
            dogSupersOrderDictionary.Add(dogSupersOrder[i], i);
        }
    }

    /// <summary>
    /// Returns to the unrandomized state: finalOrder and its dictionary become empty and the three
    /// final lists are refilled from the listed orders. originalOrderDictionary is left as it was.
    /// </summary>
    public void ResetValues()
    {
        randomized = false;
        if(finalOrder != null)
        {
            finalOrder.Clear();
        }
        finalOrder = new List<DogRace>();
        if(finalOrderDictionary != null)
        {
            finalOrderDictionary.Clear();
        }
        finalOrderDictionary = new Dictionary<DogRace, int>();
        finalDogTurretsOrder.Clear();
        finalDogSkillsOrder.Clear();
        finalDogSuperssOrder.Clear();
        for (int i = 0; i < dogTurretsOrder.Count; i++)
        {
            finalDogTurretsOrder.Add(dogTurretsOrder[i]);
        }
        for (int i = 0; i < dogSkillsOrder.Count; i++)
        {
            finalDogSkillsOrder.Add(dogSkillsOrder[i]);
        }
        for (int i = 0; i < dogSupersOrder.Count; i++)
        {
            finalDogSuperssOrder.Add(dogSupersOrder[i]);
        }
    }

    void BuildOriginalOrder()
    {
        originalOrderDictionary = new Dictionary<DogRace, int>();
        for (int i = 0; i < originalOrder.Count; i++)
        {
            originalOrderDictionary.Add(originalOrder[i], i);
        }
    }

    public void Randomize()
    {
        // The flag is set before any work, so a second call returns at once until ResetValues
        // clears it.
        if (randomized) return;
        randomized = true;
        Debug.Log("randomize!");

        BuildOriginalOrder();

        finalOrderDictionary = new Dictionary<DogRace, int>();
        finalOrder = new List<DogRace>();

        // temp holds the races still to be placed, and finalOrder starts with one none slot per
        // original position.
        List<DogRace> temp = new List<DogRace>();
        for (int i = 0; i < originalOrder.Count; i++)
        {
            temp.Add(originalOrder[i]);

            finalOrder.Add(DogRace.none);
        }

        //fixed dogs
        for (int i = 0; i < fixedDogs.Count; i++)
        {
            // A fixed dog keeps its original index. Example: originalOrder [A,B,C,D] with
            // fixedDogs [B] gives finalOrder [none,B,none,none] and temp [A,C,D].
            finalOrder[originalOrderDictionary[fixedDogs[i]]] = fixedDogs[i];
            temp.Remove(fixedDogs[i]);
        }

        for (int i = 0; i < fixedRangedDogs.Count; i++)
        {
            // Picks indices from range.x up to but not including range.y (int Random.Range) until
            // one lands on an empty slot; a filled index is simply retried.
            while (!finalOrder.Contains(fixedRangedDogs[i].race))
            {
                int rand = Random.Range(fixedRangedDogs[i].range.x, fixedRangedDogs[i].range.y);
                if(finalOrder[rand] == DogRace.none)
                {
                    finalOrder[rand] = fixedRangedDogs[i].race;
                    temp.Remove(fixedRangedDogs[i].race);
                }
            }
        }

        // j only counts how many races remain, while i walks forward to the next empty slot,
        // skipping slots already filled. Continuing the example, slots 0, 2 and 3 each get a
        // random pick from the shrinking temp.
        for (int i = 0, j = temp.Count - 1; j >= 0; j--)
        {
            //find an empty spot
            while (finalOrder[i] != DogRace.none)
            {
                i++;
            }

            int rand = Random.Range(0, temp.Count);

            finalOrder[i] = temp[rand];
            temp.RemoveAt(rand);
        }

        finalDogTurretsOrder.Clear();
        finalDogSkillsOrder.Clear();
        finalDogSuperssOrder.Clear();
        // Each race goes into the first category list that holds it, checking turrets, then
        // skills, then supers, in finalOrder sequence. finalOrderDictionary.Add needs every
        // finalOrder entry to be distinct.
        for (int i = 0; i < finalOrder.Count; i++)
        {
            finalOrderDictionary.Add(finalOrder[i], i);

            if (dogTurretsOrderDictionary.ContainsKey(finalOrder[i]))
            {
                finalDogTurretsOrder.Add(finalOrder[i]);
            }
            else if (dogSkillsOrderDictionary.ContainsKey(finalOrder[i]))
            {
                finalDogSkillsOrder.Add(finalOrder[i]);
            }
            else if (dogSupersOrderDictionary.ContainsKey(finalOrder[i]))
            {
                finalDogSuperssOrder.Add(finalOrder[i]);
            }
        }

        WorldDatabase.instance.SetRandomizedQuestConditions();
        randomized = true;
    }

    /// <summary>
    /// Returns the race now at the original position of race, or none if race is not in
    /// originalOrder. Example: originalOrder [A,B,C] and finalOrder [C,A,B] make B map to
    /// finalOrder[1], which is A.
    /// </summary>
    public DogRace GetRamdomizedRace(DogRace race)
    {
        DogRace re = DogRace.none;

        if (originalOrderDictionary.ContainsKey(race))
        {
            re = finalOrder[originalOrderDictionary[race]];
        }

        return re;
    }

    /// <summary>
    /// Restores a saved final order instead of rolling a new one. It derives the same lists and
    /// quest conditions as Randomize and marks the order randomized, so a later Randomize call does
    /// nothing.
    /// </summary>
    public void LoadRandomizedList(List<DogRace> list)
    {
        BuildOriginalOrder();

        if(finalOrder != null)
        {
            finalOrder.Clear();
        }
        finalOrder = new List<DogRace>();
        if(finalOrderDictionary != null)
        {
            finalOrderDictionary.Clear();
        }
        finalOrderDictionary = new Dictionary<DogRace, int>();

        for (int i = 0; i < list.Count; i++)
        {
            finalOrder.Add(list[i]);
        }

        finalDogTurretsOrder.Clear();
        finalDogSkillsOrder.Clear();
        finalDogSuperssOrder.Clear();
        for (int i = 0; i < finalOrder.Count; i++)
        {
            finalOrderDictionary.Add(finalOrder[i], i);

            if (dogTurretsOrderDictionary.ContainsKey(finalOrder[i]))
            {
                finalDogTurretsOrder.Add(finalOrder[i]);
            }
            else if (dogSkillsOrderDictionary.ContainsKey(finalOrder[i]))
            {
                finalDogSkillsOrder.Add(finalOrder[i]);
            }
            else if (dogSupersOrderDictionary.ContainsKey(finalOrder[i]))
            {
                finalDogSuperssOrder.Add(finalOrder[i]);
            }
        }

        WorldDatabase.instance.SetRandomizedQuestConditions();
        randomized = true;
    }
}

/// <summary>
/// One dog that must land inside a range of finalOrder: x is the lowest index allowed and y is one
/// past the highest.
/// </summary>
[System.Serializable]
public class DogOrderRandomRange
{
    public DogRace race;
    public Vector2Int range;
}
