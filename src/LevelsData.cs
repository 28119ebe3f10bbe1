using UnityEngine;

/// <summary>
/// Saved state of one level in a save slot; LevelRecord (WorldDatabase.cs) is the authored data.
/// completes counts every victory, so 1 means the level was just cleared for the first time.
/// </summary>
[System.Serializable]
public class LevelsData
{
    public GameWorlds world;
    public GameLevels level;
    public bool unlocked;
    public bool visited;
    public int visits;
    public bool completed;
    public int completes;
    public int stars;
    public bool questComplete;
    public int defeats;
    public int defeatsByDeath;
    public int defeatsByVan;
}
