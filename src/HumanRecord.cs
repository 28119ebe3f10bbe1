using UnityEngine;

/// <summary>
/// One human of HumanDatabase, found by humanId. Texts are TextDatabase IDs.
/// </summary>
[System.Serializable]
public class HumanRecord
{
    public string humanId;
    public string name;
    public string title;
    [TextArea]
    public string description;
    [TextArea]
    public string flavorText;
    public Sprite splashImage;
    [Tooltip("Doggopedia: shown once this level is visited")]
    public GameWorlds firstWorldEncounter;
    public GameLevels firstLevelEncounter;
}
