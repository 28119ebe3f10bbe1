/*
 * Inspector-filled data for one enemy. EnemiesDatabase finds a record by world and enemy, or by
 * the enemy type's name alone, where the first match wins, and hands out enemyObject as an
 * addressable prefab.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// One enemy of EnemiesDatabase, for one world. Texts are TextDatabase IDs.
/// </summary>
[System.Serializable]
public class EnemyRecord
{
    public GameWorlds world;
    /// <summary>
    /// GetEnemyObject compares this enum's name case-insensitively, so renaming an EnemyType member
    /// changes the key that finds it.
    /// </summary>
    public EnemyType enemy;
    public AssetReference enemyObject;
    [Tooltip("Shown in the Doggopedia once this level of the world is visited")]
    public GameLevels firstEncounter;

    [Header("Texts")]
    public string enemyName;
    public string enemyTitle;
    [Tooltip("Presentation lines, one per line of the localized text")]
    public string titles;
    [TextArea]
    public string enemyDescription;
    [TextArea]
    public string flavor;

    [Header("Presentation")]
    public Sprite presentationImage;
    public Color enemyColor = Color.white;
    [Tooltip("Doggopedia: the model is placed at the origin instead of raised")]
    public bool ignoreHeight;
}
