using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the items as the inspector fills "items", one record per category. No
/// caller tests the result for null, so a category no record holds gives an empty record: no
/// image, and no object (LootSpawner then drops nothing).
/// </summary>
public class ItemDatabase : MonoBehaviour
{
    public static ItemDatabase instance;

    public List<ItemRecord> items;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public ItemRecord GetItemRecord(ItemCategories category)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].category == category)
            {
                return items[i];
            }
        }
        ItemRecord empty = new ItemRecord();
        empty.category = category;
        return empty;
    }
}
