/*
 * Collects any Loot it touches by trigger, passing its own transform so the feedback flies toward
 * it.
 */
using UnityEngine;

public class LootPicker : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Loot l = other.GetComponent<Loot>();
        if(l != null)
        {
            l.DealWithLoot(transform);
        }
    }
}
