/*
 * Plays its own clip on the parent Animation3DHandler after a delay of animation.delayFrames fixed
 * ticks, counted in FixedUpdate. Start spawns the clip's effects whose frame is negative right
 * away, mirrored by facing. The clip then goes through normal play or frozen-time play, according
 * to freezeGameOnAnimate.
 */
using UnityEngine;
using System.Collections;


public class Animation3DOverwrite : MonoBehaviour
{
    Animation3DHandler animationHandler;
    public FrameByFrame3DAnimation animation;

    /// <summary>
    /// Starting at -1 means delayFrames 0 plays on the first FixedUpdate and delayFrames 2 on the
    /// third.
    /// </summary>
    int delayCount = -1;

    bool playing = false;
    
    void Start()
    {
        animationHandler = GetComponentInParent<Animation3DHandler>();
        for (int i = 0; i < animation.effects.Length; i++)
        {
            if (animation.effects[i].frame < 0)
            {
                GameObject effect;
                if (animationHandler.characterBehaviour.facingRight)
                {
                    effect = EffectsPool.instance.GetEffect(animation.effects[i].effect, Vector3.one, transform);
                }
                else
                {
                    effect = EffectsPool.instance.GetEffect(animation.effects[i].effect, new Vector3(-1f, 1f, 1f), transform);
                }
                effect.transform.position = transform.position;
                effect.SetActive(true);
            }
        }
    }


    void FixedUpdate()
    {
        if (delayCount < animation.delayFrames && playing == false)
        {
            delayCount++;
            if(delayCount >= animation.delayFrames)
            {
                OverwriteThatAnimation();
                playing = true;
            }
        }
    }

    public void OverwriteThatAnimation()
    {
        if (animationHandler == null)
        {
            animationHandler = GetComponentInParent<Animation3DHandler>();
        }
        if (!animation.freezeGameOnAnimate)
        {
            animationHandler.PlayAnimation(animation, animation.forcePlay);
        }
        else
        {
            animationHandler.PlayFrozenTimeAnimation(animation);
        }

        // Applied even if the handler rejects the clip, and it is the only place the frozen-time
        // path sets these frames.
        if (animation.nonActivableFrames >= 0)
        {
            animationHandler.GetActor().SetNonActivableFrames(animation.nonActivableFrames);
        }
    }

    public IEnumerator WaitForDelay(int delayFrames)
    {
        for (int i = 0; i < delayFrames; i++)
        {
            yield return new WaitForFixedUpdate();
        }
        OverwriteThatAnimation();
    }

    /// <summary>
    /// Rewrites the clip's frame counts in place, rounding up. Speed 2 turns 3 frames into 2, and
    /// repeated calls compound.
    /// </summary>
    public void ChangeAnimationSpeed(float speed)
    {
        for (int i = 0; i < animation.meshFrames.Length; i++)
        {
            animation.meshFrames[i].frames = (int)Mathf.Ceil(animation.meshFrames[i].frames / speed);
        }
    }

    /// <summary>
    /// Unlike OverwriteThatAnimation, this ignores forcePlay and sets no non-activable frames
    /// itself; it relies on the handler cached in Start.
    /// </summary>
    public void Animate()
    {
        if(!animation.freezeGameOnAnimate)
        {
            animationHandler.PlayAnimation(animation);
        }
        else
        {
            animationHandler.PlayFrozenTimeAnimation(animation);
        }
    }
}
