/*
 * Leaves a trail of sprite copies behind a SpriteRenderer. It makes new copies and retires old
 * ones in FixedUpdate. On each physics step, RefreshOldTrail first shows and appends the copy made
 * on the step before. It then drops the oldest copy if the trail is too long, a countdown has run
 * out, the source stopped moving, or the owner is gone. GenerateNewTrail then makes the next
 * hidden copy, so each copy appears one step late, after the source has moved on. The object
 * unparents itself in Start so its child copies stay in world space.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationHandlerSpriteTrail : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    SpriteRenderer prevFrame;
    Transform rendererTransform;

    public int framesInTrail = 1;
    List<SpriteRenderer> trail;

    public Color trailTint = Color.white;

    public int frameSkips;

    int frameCounter;
    int frameRemoverCounter;
    int frameSkipCounter;

    public int framesDuration = -1;

    public bool fadeToAlpha;

    public bool trailOnlyWhenMoving;

    Transform originalParent;

    bool stoppedMoving;

    bool readyToDie;

    private void Awake()
    {
        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponentInParent<AnimationHandler>().spriteRenderer;
        }
        rendererTransform = spriteRenderer.transform;

        trail = new List<SpriteRenderer>();
        // The removal countdown starts at one spacing per trail slot. For example, frameSkips 1
        // and framesInTrail 3 give 6 steps before the first forced removal. After that, each
        // removal resets it to frameSkips + 1.
        frameRemoverCounter = (frameSkips + 1) * framesInTrail;
    }

    private void Start()
    {
        originalParent = transform.parent;

        // Copies are children of this object, so unparenting stops them from following the
        // character. The scale reset stops an inherited scale from multiplying the copy scales set
        // in GenerateNewTrail.
        transform.parent = null;
        transform.localScale = Vector3.one;
    }

    private void OnEnable()
    {
        // On re-enable, copies left from the previous activation are destroyed so the trail
        // restarts empty.
        if (trail != null)
        {
            for (int i = 0; i < trail.Count; i++)
            {
                Destroy(trail[i].gameObject);
            }

            trail.Clear();
        }

    }

    private void FixedUpdate()
    {
        if (spriteRenderer != null)
        {
            RefreshOldTrail();
            GenerateNewTrail();
        }
    }

    private void Update()
    {
        // Once the original parent is gone, the trail drains one copy per step, and the object
        // destroys itself when the last copy is removed.
        if(originalParent == null)
        {
            readyToDie = true;
            transform.parent = null;
        }

        if (spriteRenderer == null)
        {
            Destroy(gameObject);
        }
    }

    void RefreshOldTrail()
    {

        if (prevFrame != null)
        {
            trail.Add(prevFrame);
            prevFrame.gameObject.SetActive(true);
        }

        frameRemoverCounter--;
        // Removes at most one copy per step, always the oldest at index 0.
        if (trail.Count > framesInTrail || frameRemoverCounter < 0 || stoppedMoving || readyToDie)
        {
            if (trail.Count > 0)
            {
                Destroy(trail[0].gameObject);
                trail.RemoveAt(0);

                frameRemoverCounter = frameSkips + 1;

                if(readyToDie && trail.Count == 0)
                {
                    Destroy(this.gameObject);
                }
            }
        }

        if (fadeToAlpha)
        {
            float alpha = 0f;

            for (int i = 0; i < trail.Count; i++)
            {
                // Alpha rises with the index, so the oldest copy is fully transparent. With
                // framesInTrail 3 and tint alpha 1, indices 0, 1 and 2 get 0, 0.25 and 0.5.
                alpha = ((float)i / (framesInTrail + 1)) * trailTint.a;
                trail[i].color = new Color(trailTint.r, trailTint.g, trailTint.b, alpha);
            }

        }
    }


    Vector3 prevPos;
    void GenerateNewTrail()
    {
        prevFrame = null;
        stoppedMoving = false;

        frameCounter++;

        // With trailOnlyWhenMoving, an unchanged position sets stoppedMoving. The next
        // RefreshOldTrail then drops one copy, so the trail shrinks while the source stands still.
        if (trailOnlyWhenMoving && prevPos == rendererTransform.position)
        {
            prevPos = rendererTransform.position;
            stoppedMoving = true;
            return;
        }

        prevPos = rendererTransform.position;

        frameSkipCounter--;

        // frameSkips 2 makes a copy every second step, while 0 and 1 both make one every step.
        // framesDuration -1 means no cutoff; otherwise copying stops once frameCounter reaches it.
        if (frameSkipCounter > 0 || ((framesDuration != -1 && frameCounter >= framesDuration) || readyToDie))
        {
            return;
        }
        
        frameSkipCounter = frameSkips;

        if (spriteRenderer!= null)
        {
            SpriteRenderer record = Instantiate(spriteRenderer, rendererTransform.position, Quaternion.identity, transform);
            // The copy's scale is the renderer's scale times its parent's scale, because the copy
            // hangs under this unit-scaled object instead. The renderer must have a parent.
            record.gameObject.transform.localScale = new Vector3(
                rendererTransform.localScale.x * rendererTransform.parent.localScale.x,
                rendererTransform.localScale.y * rendererTransform.parent.localScale.y,
                rendererTransform.localScale.z * rendererTransform.parent.localScale.z);

            // Drawn one order below the source so the live sprite stays on top.
            record.sortingOrder = spriteRenderer.sortingOrder - 1;

            prevFrame = record;
            // Stays hidden until the next RefreshOldTrail appends and shows it.
            prevFrame.gameObject.SetActive(false);
        }
    }
}
