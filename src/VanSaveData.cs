using UnityEngine;

/// <summary>
/// The van's part of a save slot: the level of each upgrade and whether the second and third
/// upgrade tiers have already played their unlock.
/// </summary>
[System.Serializable]
public class VanSaveData
{
    public bool unlock1;
    public bool unlock2;
    public int vanLife;
    public int buildEfficiency;
    public int scrapLuck;
    public int offense;
    public int defense;
    public int utility;
}
