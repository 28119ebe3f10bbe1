using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Authored description of one van upgrade category; one icon and description per level.
/// </summary>
[System.Serializable]
public class VanUpgradeRecord
{
    public string name;
    public VanUpgradeCategories category;
    [TextArea]
    public string description;
    public Sprite prevImage;
    public List<Sprite> levelsIcons;
    public string[] levelsDescription;
}
