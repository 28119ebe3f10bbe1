/*
 * Calls UpdateMe each frame on every registered projectile. Destroyed or inactive projectiles are
 * removed, so a projectile must re-register on each enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackerProjectile : MonoBehaviour
{
    public static TrackerProjectile instance;
    public List<Projectile> projectiles;

    private void Awake()
    {
        instance = this;
        projectiles = new List<Projectile>();
    }

    public void AddProjectile(Projectile projectile)
    {
        if (!projectiles.Contains(projectile))
        {
            projectiles.Add(projectile);
        }
    }

    private void Update()
    {
        // Iterating backwards keeps removals from skipping entries. Unlike the actor trackers
        // there is no initiated check and no FixedUpdate pass.
        for (int i = projectiles.Count - 1; i >= 0; i--)
        {
            if (projectiles[i] != null)
            {
                if (projectiles[i].gameObject.activeInHierarchy)
                {
                    projectiles[i].UpdateMe();
                }
                else
                {
                    projectiles.RemoveAt(i);
                }
            }
            else
            {
                projectiles.RemoveAt(i);
            }
        }
    }
}
