/*
 * Keeps one persistent instance that maps the game's achievement ids to Steam ids from the
 * inspector list, and unlocks the Steam achievement for a given game id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteamAchievements : MonoBehaviour
{
    public static SteamAchievements instance;

    public steamAchievement[] achievements;

    Dictionary<string, string> dictionary;

    private void Awake()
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
        dictionary = new Dictionary<string, string>();

        for(int i = 0; i< achievements.Length; i++)
        {
            // Dictionary.Add throws if two entries share a gameId.
            dictionary.Add (achievements[i].gameId, achievements[i].steamId);
        }
    }

    public void SendSteamAchievement(string achievementId)
    {
        // Does nothing until Steam is initialized; an unknown achievementId throws
        // KeyNotFoundException.
        if (!SteamManager.Initialized) { return; }
        Steamworks.SteamUserStats.SetAchievement(dictionary[achievementId]);
    }
}

[System.Serializable]
public class steamAchievement
{
    public string gameId;
    public string steamId;
}
