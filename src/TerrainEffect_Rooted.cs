/*
 * Turns on its seeding, activation or reseeding child object on request, skipping any that are
 * unset, and can kill its own Actor.
 */
using UnityEngine;

public class TerrainEffect_Rooted : MonoBehaviour
{
    public GameObject seeding;
    public GameObject activation;
    public GameObject reseeding;
    public float duration = -1;

    public void Seed()
    {
        if(seeding != null)
        {
            seeding.SetActive(true);
        }

    }

    public void Activate()
    {
        if (activation != null)
        {
            activation.SetActive(true);
        }
    }

    public void Reseed()
    {
        if (reseeding != null)
        {
            reseeding.SetActive(true);
        }
    }

    public void DestroySelf()
    {
        Actor actor = this.GetComponent<Actor>();
        // Needs an Actor on this object. Clearing invulnerable lets the 1000 final damage land,
        // with deathFramesOverwrite set to 16 first.
        actor.deathFramesOverwrite = 16;
        actor.invulnerable = false;
        actor.TakeFinalDamage(1000, false, null);
    }
}
