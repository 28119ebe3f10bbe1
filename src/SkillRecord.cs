using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Video;

/// <summary>
/// One skill of SkillDatabase. Texts are TextDatabase IDs. The per-level arrays are indexed by
/// skill level from 0.
/// </summary>
[System.Serializable]
public class SkillRecord
{
    /// <summary>
    /// The stat bars of one skill level, in the order of the preview's bar titles.
    /// </summary>
    [System.Serializable]
    public class BarLevel
    {
        public float[] barValues;
    }

    public Perk perk;
    [Tooltip("Addressable DogModifier prefab holding the skill's objects per level")]
    public AssetReference skillModifier;

    [Header("Texts")]
    public string skillName;
    [TextArea]
    public string skillGeneralDescription;
    public string[] skillLevelDetailDescription;
    public string[] skillSpecialDescription;

    [Header("Levels")]
    public int[] skillUpgradeCost;
    public BarLevel[] bars;

    [Header("Media")]
    public Sprite skillPreview;
    public VideoClip skillVideo;
    public VideoClip skillVideo2;
    public VideoClip skillVideo3;
}
