/*
 * Animates an attack's hitbox over fixed-update frames from a list of timed changes. Each change
 * eases the hitbox scale from its value on the start frame to the target. It also moves the
 * hitbox, either in world space relative to this object following the attacker's facing, or as
 * offsets summed across all active changes and added to the hitbox's starting local position.
 * Awake captures the starting transform, OnEnable restores it and rearms the changes, and
 * ChangeSpeed rescales the frame windows.
 */
using UnityEngine;

public class HitboxPerFrameModifier : MonoBehaviour
{
    public Attack attack;
    public Hitbox hitbox;
    
    public bool sourceFromAttack = true;
    public FrameByFrameHurtboxChange[] hitboxChanges;
    private int frameCounter = 0;

    private Vector3 originalHitboxScale;
    private Vector3 currentHitboxScale;
    private Vector3 originalHitboxPos;

    private float finalx;
    private float finaly;
    private float tempx;
    private float tempy;

    private void Awake()
    {
        if (attack == null)
        {
            attack = GetComponent<Attack>();
        }

        if (hitbox == null)
        {
            hitbox = GetComponent<Hitbox>();
        }

        // Captured once; OnEnable restores these on each enable.
        originalHitboxScale = hitbox.transform.localScale;
        originalHitboxPos = hitbox.transform.localPosition;
    }

    /// <summary>
    /// Resets to the Awake transform, the frame counter and each change's done flag.
    /// </summary>
    private void OnEnable()
    {
        hitbox.transform.localScale = originalHitboxScale;
        hitbox.transform.localPosition = originalHitboxPos;
        frameCounter = 0;
        for (int i = 0; i < hitboxChanges.Length; i++)
        {
            hitboxChanges[i].done = false;
        }
    }

    public void ChangeSpeed(float speed)
    {
        for (int i = 0; i < hitboxChanges.Length; i++)
        {
            // Windows are divided by speed and rounded up, in place, so calls compound. Speed 2
            // turns 5..10 into 3..5, and a second call gives 2..3.
            hitboxChanges[i].frameStart = (int)Mathf.Ceil(hitboxChanges[i].frameStart / speed);
            hitboxChanges[i].frameEnd = (int)Mathf.Ceil(hitboxChanges[i].frameEnd / speed);
        }
    }

    void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }
        
        if (hitbox == null)
        {
            return;
        }
        
        // Offsets for the local-position mode are summed afresh each tick across all active
        // changes.
        finalx = 0;
        finaly = 0;
        
        // The counter advances before the loop, so the first tick is frame 1, and a change's start
        // scale is captured only on the tick equal to its frameStart.
        frameCounter++;
        for (int i = 0; i < hitboxChanges.Length; i++)
        {
            if (frameCounter >= hitboxChanges[i].frameStart && !hitboxChanges[i].done)
            {
                if (frameCounter == hitboxChanges[i].frameStart)
                {
                    currentHitboxScale = hitbox.transform.localScale;
                    
                }
                
                if (!hitboxChanges[i].done)
                {
                    // Progress 0 to 1 over the window; equal start and end frames go straight to 1.
                    var t = hitboxChanges[i].frameEnd == hitboxChanges[i].frameStart ? 1f :
                              (float)(frameCounter - hitboxChanges[i].frameStart) / (hitboxChanges[i].frameEnd -
                              hitboxChanges[i].frameStart);
                    
                    // Example: start 4, end 8 and tick 6 give t = 0.5 before easing.
                    t = Easing.Ease(t, hitboxChanges[i].ease);

                    // z always keeps the scale captured in Awake.
                    hitbox.transform.localScale = new Vector3(
                        Mathf.Lerp(currentHitboxScale.x, hitboxChanges[i].targetScale.x, t),
                        Mathf.Lerp(currentHitboxScale.y, hitboxChanges[i].targetScale.y, t), originalHitboxScale.z);

                    // In this mode each change sets the world position outright, so when windows
                    // overlap the later array entry wins. The x offset is negated when the
                    // attacker faces left, and with neither facing flag set the position is left
                    // unchanged.
                    if (sourceFromAttack)
                    {
                        if (attack.characterBehaviour.facingRight)
                        {
                            hitbox.transform.position = new Vector3(
                                Mathf.Lerp(transform.position.x, transform.position.x + hitboxChanges[i].targetLocation.x, t), 
                                Mathf.Lerp(transform.position.y, transform.position.y + hitboxChanges[i].targetLocation.y, t), 
                                transform.position.z);
                        }
                        else if (attack.characterBehaviour.facingLeft)
                        {
                            hitbox.transform.position = new Vector3(
                                Mathf.Lerp(transform.position.x, transform.position.x - hitboxChanges[i].targetLocation.x, t), 
                                Mathf.Lerp(transform.position.y, transform.position.y + hitboxChanges[i].targetLocation.y, t), 
                                transform.position.z);
                        }
                    }
                    
                    else
                    {
                        tempx = 0;
                        tempy = 0;
                        
                        if (hitboxChanges[i].targetLocation.x != 0)
                        {
                            tempx = Mathf.Lerp(0,
                                hitboxChanges[i].targetLocation.x, t);
                        }

                        if (hitboxChanges[i].targetLocation.y != 0)
                        {
                            tempy = Mathf.Lerp(0,
                                hitboxChanges[i].targetLocation.y, t);
                        }

                        finalx += tempx;
                        finaly += tempy;
                    }
                }
                
               
                
                // Scale snaps to the exact target on the end frame. Position is not snapped, and
                // from the next tick a finished change no longer adds to the summed offset.
                if (frameCounter >= hitboxChanges[i].frameEnd)
                {
                    hitbox.transform.localScale = new Vector3(hitboxChanges[i].targetScale.x,
                        hitboxChanges[i].targetScale.y, originalHitboxScale.z);

                    hitboxChanges[i].done = true;
                }
            }
        }

        if (!sourceFromAttack)
        {
            // A zero sum leaves the hitbox where it was last placed instead of returning it to the
            // start.
            if (finalx != 0 || finaly != 0)
            {
                 hitbox.transform.localPosition = originalHitboxPos + new Vector3(finalx, finaly);
            }
        }

        
    }
}
