using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//this script is for use in non-boxers
//allows us to play animation for bosses, objects without going to the animation controller (which handles everything animation that's on a loop)
//check bosses like triad minions for use
public class AnimationOverwrite : MonoBehaviour
{
    private AnimationHandler animationHandler;
    private ActorCharacterBehaviour characterBehaviour;
    public CharacterSpriteAnimation animation;

    private int delayCount = -1;
    private bool playing;

    //overwrite the animation handler animation on enable
    private void OnEnable()
    {
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        playing = false;
        delayCount = -1;
        if (characterBehaviour != null)
        {
            animationHandler = characterBehaviour.animationHandler;
        }
        else
        {
            animationHandler = GetComponentInParent<AnimationHandler>();
        }

        // Effects with a negative frame are spawned at once, not on a frame of the clip.
        for (int i = 0; i < animation.effects.Length; i++)
        {
            if (animation.effects[i].frame < 0)
            {
                GameObject temp;
                if (animationHandler.characterBehaviour.facingRight)
                {
                    temp = EffectsPool.instance.GetEffect(animation.effects[i].effect, Vector3.one, transform);
                }
                else
                {
                    temp = EffectsPool.instance.GetEffect(animation.effects[i].effect, new Vector3(-1.0f, 1.0f, 1.0f), transform);
                }
                temp.transform.position = transform.position;
                temp.SetActive(true);
            }
        }
    }

    void FixedUpdate()
    {
        // Both lookups run again only while the references are not null; after OnDisable clears
        // them, OverwriteThatAnimation looks the handler up again.
        if (characterBehaviour != null)
        {
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        }

        if (animationHandler != null)
        {
            if (characterBehaviour != null)
            {
                animationHandler = characterBehaviour.animationHandler;
            }
            else
            {
                animationHandler = GetComponentInParent<AnimationHandler>();
            }
        }

        // delayCount starts at -1, so with delayFrames 0 the clip plays on the first FixedUpdate;
        // with delayFrames 3 it plays on the fourth.
        if (delayCount < animation.delayFrames && playing == false)
        {
            delayCount++;
            if (delayCount >= animation.delayFrames)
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
            animationHandler = GetComponentInParent<AnimationHandler>();
        }

        //critical animation (used when you want to time freeze an animation)
        if (!animation.freezeGameOnAnimate)
            animationHandler.PlayAnimation(animation, animation.forcePlay);
        else
            animationHandler.PlayFrozenTimeAnimation(animation);

        // PlayAnimation already applies nonActivableFrames, so on that path it is applied twice.
        if (animation.nonActivableFrames >= 0)
        {
            animationHandler.GetActor().SetNonActivableFrames(animation.nonActivableFrames);
        }
    }

    public IEnumerator WaitForDelay(int delayFrames)
    {
        for (int i = 0; i < delayFrames; i++)
            yield return new WaitForFixedUpdate();
        OverwriteThatAnimation();
    }

    //reduce the amount of frames in animation frames
    public void ChangeAnimationSpeed(float speed)
    {
        // Edits the shared clip in place, so the change adds up over calls. Speed 2 turns 3 frames
        // into 2, and 1 frame stays 1.
        for (int i = 0; i < animation.spriteFrames.Length; i++)
            animation.spriteFrames[i].frames = (int)Mathf.Ceil(animation.spriteFrames[i].frames / speed);
    }

    public void Animate()
    {
        if (!animation.freezeGameOnAnimate)
            animationHandler.PlayAnimation(animation);
        else
            animationHandler.PlayFrozenTimeAnimation(animation);
    }

    //clear vars to avoid any errors if it isn't ever played and is reinstantiated
    private void OnDisable()
    {
        characterBehaviour = null;
        animationHandler = null;
    }
}
