using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls UpdateMe on every active projectile each frame. Projectiles that are disabled or destroyed
/// drop out, and pooled ones register again in OnEnable. There is no duplicate check, so this
/// relies on each projectile being removed before it is enabled again.
/// </summary>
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
        projectiles.Add(projectile);
    }

    private void Update()
    {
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
