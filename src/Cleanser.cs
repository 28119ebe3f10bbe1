/*
 * Clears the chosen status effects from its parent actor once, in Awake, when the object is
 * created or first activated. If there is no actor above it, it does nothing.
 */
using UnityEngine;

public class Cleanser : MonoBehaviour
{
    Actor actor;
    public bool hitstun;
    public bool tumble;
    public bool fire;
    public bool shock;
    public bool poison;
    public bool wet;
    public bool chill;
    public bool slow;
    public bool root;
    private void Awake()
    {
        actor = GetComponentInParent<Actor>();
        if (actor == null)
        {
            return;
        }

        if (hitstun)
        {
            actor.hitStun = 0;
        }
        if (tumble)
        {
            // Ending tumble also sets the actor's state to aerial.
            actor.tumbleFrames = 0;
            actor.SetState(Global.ActorStates.state_aerial);
        }
        if (fire)
        {
            actor.burningDuration = 0;
        }
        if (shock)
        {
            actor.shockDuration = 0;
        }
        if (poison)
        {
            actor.poisonDuration = 0;
        }
        if (wet)
        {
            actor.wetDuration = 0;
        }
        if (chill)
        {
            // Chill clears both its points and chillSlowDown.
            actor.chillPoints = 0;
            actor.chillSlowDown = 0;
        }
        if (slow)
        {
            actor.slowDuration = 0;
        }
        if (root)
        {
            actor.rootedDuration = 0;
        }
    }
}
