/*
 * Keeps a list of actors inside this trigger whose faction differs from owningFaction or is NONE,
 * adding them on enter and removing them on exit. Once the accumulated frame time exceeds
 * checkCount, Update prunes entries whose actor was destroyed, which Unity's null comparison
 * reports as null.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectionArea : MonoBehaviour
{
    public List<Actor> detectedActors = new List<Actor>();
    public Global.Factions owningFaction;
    float checkCount = 0.5f;
    float checkCountCounter;

    private void Update() 
    {
        checkCountCounter += Time.deltaTime;

        if (checkCountCounter > checkCount)
        {
            // Walks backwards so RemoveAt does not shift entries still to be checked.
            for (int i = detectedActors.Count - 1; i >= 0; i--)
            {
                if (detectedActors[i] == null)
                {
                    detectedActors.RemoveAt(i);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other) 
    {
        Actor actor = other.GetComponentInParent<Actor>();

        if (actor != null)
        {
            if (actor.faction != owningFaction || actor.faction == Global.Factions.NONE)
            {
                // An actor with several colliders is added once per collider, and each exit
                // removes one occurrence.
                detectedActors.Add(actor);
            }
        }
    }

    private void OnTriggerExit(Collider other) 
    {
        Actor actor = other.GetComponentInParent<Actor>();

        if (actor != null)
        {
            if (actor.faction != owningFaction || actor.faction == Global.Factions.NONE)
            {
                if (detectedActors.Contains(actor))
                    detectedActors.Remove(actor);
            }
        }
    }
}
