/*
 * Applies a list of timed changes to the parent actor's hurtbox on each fixed-update frame. On its
 * start frame, a change captures the current scale and sets or clears invulnerability and armor.
 * While active, it eases the hurtbox scale toward the target and places the hurtbox at an eased
 * world offset from the actor. On its end frame, it snaps or restores the scale. OnEnable finds
 * the actor and rearms the changes, and OnDisable returns the hurtbox to the actor's position and
 * original scale with no armor or invulnerability.
 */
using UnityEngine;

public class HurtboxPerFrameModifier : MonoBehaviour
{
    public Actor actor { get; set; }
    
    public ActorCharacterBehaviour characterBehaviour { set; get; }
    public FrameByFrameHurtboxChange[] hurtboxChanges;

    private int frameCounter = 0;

    private Vector3 originalHurtboxScale;

    private Vector3 currentHurtboxScale;


    void OnEnable()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        originalHurtboxScale = actor.hurtbox.transform.localScale;
        currentHurtboxScale = originalHurtboxScale;
        frameCounter = 0;
        for (int i = 0; i < hurtboxChanges.Length; i++)
        {
            hurtboxChanges[i].done = false;
        }

        // Offsets are flipped in place, so each enable while facing left negates them again: an x
        // of 2 becomes -2, then 2 on the next such enable.
        if (characterBehaviour.facingLeft)
        {
            for (int i = 0; i < hurtboxChanges.Length; i++)
            {
                hurtboxChanges[i].targetLocation =
                    new Vector2(hurtboxChanges[i].targetLocation.x * -1, hurtboxChanges[i].targetLocation.y);
            }
        }
    }

    public void ChangeSpeed(float speed)
    {
        // Same rounded-up, in-place division as the hitbox modifier, so repeated calls compound.
        for (int i = 0; i < hurtboxChanges.Length; i++)
        {
            hurtboxChanges[i].frameStart = (int)Mathf.Ceil(hurtboxChanges[i].frameStart / speed);
            hurtboxChanges[i].frameEnd = (int)Mathf.Ceil(hurtboxChanges[i].frameEnd / speed);
        }
    }

    void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }
        
        frameCounter++;
        for (int i = 0; i < hurtboxChanges.Length; i++)
        {
            if (frameCounter >= hurtboxChanges[i].frameStart && !hurtboxChanges[i].done)
            {
                if (frameCounter == hurtboxChanges[i].frameStart)
                {
                    // Start-frame settings replace whatever an earlier change set, so
                    // invincibility and armor follow the most recently started change.
                    currentHurtboxScale = actor.hurtbox.transform.localScale;

                    if (hurtboxChanges[i].invincible)
                    {
                        actor.invulnerable = true;
                        characterBehaviour.isInvulnerable = true;

                        // Invincibility also cancels hit stun and returns the actor to the normal
                        // state.
                        actor.SetState(Global.ActorStates.state_normal);
                        actor.hitStun = 0;
                    }
                    else
                    {
                        actor.invulnerable = false;
                        characterBehaviour.isInvulnerable = false;
                    }

                    if (hurtboxChanges[i].armor > 0)
                    {
                        // Armor likewise clears any current hit stun.
                        actor.hitStun = 0;
                        actor.hurtbox.armor = hurtboxChanges[i].armor;
                    }
                    else
                    {
                        actor.hurtbox.armor = 0;
                    }
                }

                if (!hurtboxChanges[i].done)
                {
                    var span = hurtboxChanges[i].frameEnd - hurtboxChanges[i].frameStart;
                    // Equal start and end frames give t = 1 at once; otherwise a 10..20 window at
                    // tick 15 gives 0.5 before easing.
                    var t = span != 0 ? (float)(frameCounter - hurtboxChanges[i].frameStart) / span : 1f;


                    t = Easing.Ease(t, hurtboxChanges[i].ease);

                    actor.hurtbox.transform.localScale = new Vector3(
                        Mathf.Lerp(currentHurtboxScale.x, hurtboxChanges[i].targetScale.x, t),
                        Mathf.Lerp(currentHurtboxScale.y, hurtboxChanges[i].targetScale.y, t), originalHurtboxScale.z);

                    // The position is recomputed in world space from the actor's position each
                    // tick, using offsets already mirrored for facing in OnEnable.
                    actor.hurtbox.transform.position = new Vector3(
                        Mathf.Lerp(actor.transform.position.x, actor.transform.position.x + hurtboxChanges[i].targetLocation.x, t), 
                        Mathf.Lerp(actor.transform.position.y, actor.transform.position.y + hurtboxChanges[i].targetLocation.y, t), 
                        actor.transform.position.z);

                }

                if (frameCounter >= hurtboxChanges[i].frameEnd)
                {
                    actor.hurtbox.transform.localScale = new Vector3(hurtboxChanges[i].targetScale.x,
                        hurtboxChanges[i].targetScale.y, originalHurtboxScale.z);

                    // For invincible changes, the target scale is immediately replaced by the
                    // original scale and armor is zeroed. Only the actor's invulnerable flag is
                    // cleared here; the behaviour's isInvulnerable stays set until a later change
                    // starts or the component is disabled.
                    if (hurtboxChanges[i].invincible)
                    {
                        characterBehaviour.actor.invulnerable = false;
                        actor.hurtbox.transform.localScale = new Vector3(originalHurtboxScale.x, originalHurtboxScale.y, originalHurtboxScale.z);
                        actor.hurtbox.armor = 0;
                    }

                    hurtboxChanges[i].done = true;
                }
            }
        }
    }

    private void OnDisable()
    {
        if (actor != null)
        {
            actor.hurtbox.transform.localScale = originalHurtboxScale;
            actor.hurtbox.transform.position = actor.transform.position;
            actor.hurtbox.armor = 0;
        }

        if (characterBehaviour != null)
        {
            // The guard checks the behaviour, but both invulnerability flags are cleared.
            actor.invulnerable = false;
            characterBehaviour.isInvulnerable = false;
        }
    }
}
