using UnityEngine;

/// <summary>
/// One item of ItemDatabase: its icon and the loot prefab dropped for it.
/// </summary>
[System.Serializable]
public class ItemRecord
{
    public ItemCategories category;
    public Sprite itemImage;
    public GameObject itemObject;
}
