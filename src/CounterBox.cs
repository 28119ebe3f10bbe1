/*
 * Marks a counter window that disables itself after durationFrames physics steps. When it touches
 * an opposing non-wind Hitbox, it records that hitbox and its character for Counter to read.
 */
using UnityEngine;

public class CounterBox : MonoBehaviour
{
    public Global.Factions faction;
    public int durationFrames;

    [Header("Additional effects")]
    public bool hit;
    public Hitbox counteredHitbox { get; set; }
    public ActorCharacterBehaviour counteredCharacter { get; set; }
    public int onHitFreezeFrames;

    new Collider collider;

    private void Start() 
    {
        collider = GetComponent<Collider>();
    }

    private void FixedUpdate() 
    {
        // Counts down once per physics step while enabled, so 4 gives four steps before it
        // deactivates.
        durationFrames --;

        if (durationFrames <= 0)        
            gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other) 
    {    
        Hitbox hitbox = other.GetComponent<Hitbox>();

        if (hitbox != null)
        {
            if (hitbox.faction != faction && !hitbox.windBox)
            {
                // Attacks flagged ignoreCounter pass through without setting hit.
                if (hitbox.attackProperties.ignoreCounter)
                    return;

                hit = true;
                counteredHitbox = hitbox;
                counteredCharacter = hitbox.GetComponentInParent<ActorCharacterBehaviour>();

                hitbox.gameObject.SetActive(false);
                
                if (onHitFreezeFrames > 0 && TimeHandler.instance != null)
                    TimeHandler.instance.SetFreezeFrames(onHitFreezeFrames);
            }
        }
    }
}
