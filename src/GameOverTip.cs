using UnityEngine;

/// <summary>
/// A tip shown on the game-over screen: the title, text and icon of a Tip (UIOverworldTips.cs),
/// plus the level whose completion unlocks it. ui_gameOverTIp shows title and tip as they are.
/// </summary>
[System.Serializable]
public class GameOverTip
{
    public string title;
    [TextArea]
    public string tip;
    public Sprite icon;

    [Header("Unlocked once this level is completed")]
    public GameWorlds world;
    public GameLevels level;
}
