/*
 * Runs UpdateMe and FixedUpdateMe on every registered Actor from one place. The last Awake sets
 * the shared instance, and AddActor skips actors that are already in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackerActor : MonoBehaviour
{
    public static TrackerActor instance;

    public List<Actor> actors;

    private void Awake()
    {
        instance = this;
        actors = new List<Actor>();
    }

    public void AddActor(Actor actor)
    {
        if (!actors.Contains(actor))
        {
            actors.Add(actor);
        }
    }

    private void Update()
    {
        // Iterating backwards lets RemoveAt drop destroyed or inactive actors without skipping the
        // next entry. Actors that are active but not yet initiated stay in the list but get no
        // update.
        for (int i = actors.Count - 1; i >= 0; i--)
        {
            if (actors[i] != null)
            {
                if (actors[i].gameObject.activeInHierarchy)
                {
                    if (actors[i].initiated)
                    {
                        actors[i].UpdateMe();
                    }
                }
                else
                {
                    actors.RemoveAt(i);
                }
            }
            else
            {
                actors.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Applies the same pruning in the physics step, so an actor can leave the list here even if
    /// Update kept it.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = actors.Count - 1; i >= 0; i--)
        {
            if (actors[i] != null)
            {
                if (actors[i].gameObject.activeInHierarchy)
                {
                    if (actors[i].initiated)
                    {
                        actors[i].FixedUpdateMe();
                    }
                }
                else
                {
                    actors.RemoveAt(i);
                }
            }
            else
            {
                actors.RemoveAt(i);
            }
        }
    }
}
