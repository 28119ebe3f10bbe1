/*
 * Singleton registry that drives each registered tower's UpdateMe and FixedUpdateMe from its own
 * Update and FixedUpdate. It drops towers that are destroyed or inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackerTowerBehaviour : MonoBehaviour
{
    public static TrackerTowerBehaviour instance;
    public List<ActorTowerBehaviour> towers;

    private void Awake()
    {
        // A later Awake replaces both instance and the list, discarding towers registered before
        // it.
        instance = this;
        towers = new List<ActorTowerBehaviour>();
    }

    public void AddTower(ActorTowerBehaviour tower)
    {
        // No duplicate check, so a tower added twice is updated twice per frame.
        towers.Add(tower);
    }

    private void Update()
    {
        // Iterates backwards so RemoveAt does not shift unvisited entries. A removed inactive
        // tower stays removed until added again.
        for (int i = towers.Count - 1; i >= 0; i--)
        {
            if (towers[i] != null)
            {
                if (towers[i].gameObject.activeInHierarchy)
                {
                    towers[i].UpdateMe();
                }
                else
                {
                    towers.RemoveAt(i);
                }
            }
            else
            {
                towers.RemoveAt(i);
            }
        }
    }

    private void FixedUpdate()
    {
        for (int i = towers.Count - 1; i >= 0; i--)
        {
            if (towers[i] != null)
            {
                if (towers[i].gameObject.activeInHierarchy)
                {
                    towers[i].FixedUpdateMe();
                }
                else
                {
                    towers.RemoveAt(i);
                }
            }
            else
            {
                towers.RemoveAt(i);
            }
        }
    }
}
