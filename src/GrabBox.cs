/*
 * Decides what a grab touches. While enabled, it counts durationFrames down each physics step. On
 * the first qualifying trigger overlap, it sets hit and records the grabbed Actor and
 * ActorCharacterBehaviour for Grab to act on. A collider qualifies if it carries a Hurtbox,
 * BlockBox or CounterBox of another faction or of NONE, and its owner is either a grabbable actor
 * or a shield carrier.
 */
using UnityEngine;

public class GrabBox : MonoBehaviour
{
    public Global.Factions faction;
    public int durationFrames;
    public float damage;

    public Actor grabbedActor;
    public ActorCharacterBehaviour grabbedCharacterBehaviour;

    [Header("Additional effects")]
    public bool hit;

    public int onHitFreezeFrames;

    private void FixedUpdate() 
    {
        durationFrames --;

        if (durationFrames <= 0)                
            gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other) 
    {      
        // Overlapping attack hitboxes are ignored, and after the first successful grab all further
        // overlaps are ignored as well.
        if (other.GetComponent<Hitbox>() != null)
            return;

        if (hit)
            return;

        var hurtbox = other.GetComponent<Hurtbox>();
        var blockbox = other.GetComponent<BlockBox>();
        var counterbox = other.GetComponent<CounterBox>();

        if ((hurtbox == null && blockbox == null && counterbox == null)) 
            return;

        if (        
        (hurtbox != null && (hurtbox.faction != (Global.Factions)faction || hurtbox.faction == Global.Factions.NONE)) ||
        (blockbox != null && (blockbox.faction != (Global.Factions)faction || blockbox.faction == Global.Factions.NONE)) ||
        (counterbox != null && (counterbox.faction != (Global.Factions)faction || counterbox.faction == Global.Factions.NONE))
        )
        {
            // Intangible actors are skipped only when the overlap came through their hurtbox.
            if (hurtbox != null && hurtbox.actor.intangible)
                return;

           ShieldCarrier shieldCarrier = other.GetComponentInParent<ShieldCarrier>();

            // A shield carrier is grabbed through its shield, whose own Actor and
            // ActorCharacterBehaviour become the target. The grab lands unless that behaviour is
            // missing or row shifting.
            if (shieldCarrier != null && shieldCarrier.shield != null)
            {   
                var owner = other.GetComponentInParent<Actor>();
                var ownerCharacterBehaviour = other.GetComponentInParent<ActorCharacterBehaviour>();

                grabbedActor = shieldCarrier.shield.gameObject.GetComponent<Actor>();
                grabbedCharacterBehaviour = shieldCarrier.shield.gameObject.GetComponent<ActorCharacterBehaviour>();

                if (grabbedCharacterBehaviour != null && !grabbedCharacterBehaviour.rowShifting)
                    hit = true;
            }
            else
            {
                grabbedActor = other.GetComponentInParent<Actor>();
                grabbedCharacterBehaviour = other.GetComponentInParent<ActorCharacterBehaviour>();

                if (grabbedActor != null)
                {
                    if (grabbedCharacterBehaviour != null && grabbedCharacterBehaviour.cannotBeGrabbed)
                    {
                        return;
                    }

                    // Targets that are dead, frozen, tumbling, grounded, in hitstun or rooted, or
                    // that lack a character behaviour, leave hit false, so Grab ignores the
                    // recorded references.
                    if (
                        grabbedActor.currentState != Global.ActorStates.state_dead &&
                        grabbedActor.currentState != Global.ActorStates.state_frozen &&
                        grabbedActor.currentState != Global.ActorStates.state_tumble &&
                        grabbedActor.currentState != Global.ActorStates.state_grounded &&
                        grabbedActor.currentState != Global.ActorStates.state_hitStun &&
                        !grabbedActor.status_rooted &&
                        grabbedCharacterBehaviour != null
                        )
                    {
                        if (!grabbedCharacterBehaviour.rowShifting && !grabbedCharacterBehaviour.cannotBeGrabbed)
                            hit = true;
                        else
                        {
                            // A row-shifting target is dropped and its references cleared.
                            grabbedCharacterBehaviour = null;
                            grabbedActor = null;
                        }
                    }
                }
            }        
        }                                       
    }
}
