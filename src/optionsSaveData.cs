using UnityEngine;

/// <summary>
/// Options as kept in a save slot; the defaults match OptionsController's.
/// </summary>
[System.Serializable]
public class optionsSaveData
{
    public bool showLaneLines;
    public bool showGridLines;
    public bool highlightLocation;
    public bool showDamageNumbers;
    public bool skipTutorial;
    public float sfxv = 1;
    public float bgmv = 1;
    public bool vibration = true;
    public bool skipSeenCutscenes = true;
}
