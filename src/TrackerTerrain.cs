using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives FixedUpdateMe for every registered terrain tile, pruning destroyed ones. A tile registers
/// once, in its Start, so an inactive tile is skipped but kept for when it is active again.
/// </summary>
public class TrackerTerrain : MonoBehaviour
{
    public static TrackerTerrain instance;
    public List<TerrainStateManager> terrains;

    private void Awake()
    {
        instance = this;
        terrains = new List<TerrainStateManager>();
    }

    public void AddTerrain(TerrainStateManager terrain)
    {
        terrains.Add(terrain);
    }

    private void FixedUpdate()
    {
        // Backwards so removal during the pass keeps the remaining indices valid.
        for (int i = terrains.Count - 1; i >= 0; i--)
        {
            if (terrains[i] == null)
            {
                terrains.RemoveAt(i);
            }
            else if (terrains[i].gameObject.activeInHierarchy)
            {
                terrains[i].FixedUpdateMe();
            }
        }
    }
}
