/*
 * Holds which dog is rescued in each world and level, and lets those assignments be swapped at run
 * time. Awake copies the inspector's rescuePoints into a private list, and GetDogRescue and
 * ChangeDog read and edit only that copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogOrderRescueSpot : MonoBehaviour
{
    public static DogOrderRescueSpot instance;

    public List<DogRescueWorld> rescuePoints;

    List<DogRescueWorld> trueRescuePoints;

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

        BuildDictionary();
    }

    void BuildDictionary()
    {
        // Builds new DogRescueWorld and DogRescueLevel objects rather than reusing the
        // inspector's, so ChangeDog edits never touch rescuePoints.
        trueRescuePoints = new List<DogRescueWorld>();
        for (int i = 0; i < rescuePoints.Count; i++)
        {
            DogRescueWorld newDogRescue = new DogRescueWorld();
            newDogRescue.world = rescuePoints[i].world;
            newDogRescue.rescue = new List<DogRescueLevel>();
            for (int j = 0; j < rescuePoints[i].rescue.Count; j++)
            {
                DogRescueLevel newDogRescueLevel = new DogRescueLevel();

                newDogRescueLevel.level = rescuePoints[i].rescue[j].level;
                newDogRescueLevel.race = rescuePoints[i].rescue[j].race;

                newDogRescue.rescue.Add(newDogRescueLevel);
            }

            trueRescuePoints.Add(newDogRescue);
        }
    }

    /// <summary>
    /// Searches only the first entry whose world matches. If that world has no entry for level, the
    /// search ends there and returns none.
    /// </summary>
    public DogRace GetDogRescue(GameWorlds world, GameLevels level)
    {
        DogRace re = DogRace.none;

        for (int i = 0; i < trueRescuePoints.Count; i++)
        {
            if(trueRescuePoints[i].world == world)
            {
                for(int j = 0; j < trueRescuePoints[i].rescue.Count; j++)
                {
                    if(trueRescuePoints[i].rescue[j].level == level)
                    {
                        re = trueRescuePoints[i].rescue[j].race;

                        break;
                    }
                }

                break;
            }
        }

        return re;
    }

    /// <summary>
    /// Replaces only the first level holding originalRace, scanning worlds and then levels in list
    /// order. If no level holds it, nothing changes.
    /// </summary>
    public void ChangeDog(DogRace originalRace, DogRace newRace)
    {
        for (int i = 0; i < trueRescuePoints.Count; i++)
        {
            for (int j = 0; j < trueRescuePoints[i].rescue.Count; j++)
            {
                if (trueRescuePoints[i].rescue[j].race == originalRace)
                {
                    trueRescuePoints[i].rescue[j].race = newRace;

                    return;
                }
            }
        }
    }

    [System.Serializable]
    public class DogRescueWorld
    {
        public GameWorlds world;
        public List<DogRescueLevel> rescue;
    }

    [System.Serializable]
    public class DogRescueLevel
    {
        public GameLevels level;
        public DogRace race;
    }
}
