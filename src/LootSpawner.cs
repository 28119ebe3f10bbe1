/*
 * Each time it is enabled, drops the object ItemDatabase lists for the chosen category at this
 * position, with a 1.3× launch impulse.
 */
using UnityEngine;

public class LootSpawner : MonoBehaviour
{
    public ItemCategories item;

    private void OnEnable()
    {
        GameObject gameObject = ItemDatabase.instance.GetItemRecord(item).itemObject;
        if(gameObject != null)
        {
            LootController.instance.DropItem(gameObject, transform.position, 1.3f);
        }
    }
}
