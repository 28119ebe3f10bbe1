using UnityEngine;

/// <summary>
/// The player's part of a save slot. currentGameWorld/currentGameLevel is the overworld position;
/// a new game starts at chapter0/extra6, which the title reads as "still in the tutorial".
/// stars is what is left to spend (the total comes from the levels' stars).
/// </summary>
[System.Serializable]
public class PlayerCharacterSaveData
{
    public GameWorlds currentGameWorld = GameWorlds.chapter0;
    public GameLevels currentGameLevel = GameLevels.extra6;
    public GameLevels lastCompletedLevel = GameLevels.extra6;
    public int alphaLevel = 1;
    public int currentTreats;
    public int stars;
    public int levelUpItems;
    /// <summary>
    /// Count per ItemCategories value, indexed by the enum.
    /// </summary>
    public int[] questItems = new int[System.Enum.GetValues(typeof(ItemCategories)).Length];
    public bool gameCompleted;
}
