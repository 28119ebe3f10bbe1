using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;

/// <summary>
/// Drives one character's sprite animation by frame counts; it only stores state, and
/// GlobalAnimationHandler advances the counters and swaps the sprite for every registered handler.
/// </summary>
public class AnimationHandler : MonoBehaviour
{
    [Header("Controller")]
    public SpriteRenderer spriteRenderer;
    public CharacterSpriteAnimation currentSpriteAnimation;
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;

    //total frames in the current animation
    private int totalFrameCount;
    /// <summary>
    /// Sum of every sprite's frames in the current clip; PlayInTimeFreeze stops when
    /// overallFrameCount reaches it, and the same value sets the freeze length.
    /// </summary>
    private int animationTotalFrames;
    //have these values saved so we don't run any extra gets every frame.

    public int frameCount { get; set; } //how many frames have passed since the animation started (for each sprite)
    public int spriteCount { get; set; } //how many sprites have passed in the animation
    public int overallFrameCount { get; set; } //how many frames have passed since the animation started-as a whole
    public bool notInAnimation { get; set; }
    public bool oneCycle { get; set; }
    public Sprite currentSprite { get; set; } //for optimization

    private AttackMovement movementGameobject;

    /// <summary>
    /// Set by a clip with ignoreFallCondition and cleared when a clip reaches its last sprite;
    /// while set, PlayFall does nothing.
    /// </summary>
    private bool ignoreFallCondition;
    //there are some animations inside the character, and some animations outside
    //for example, getting hit, being knocked back and standing up are called for outside of the character, since they are animations every character has, regardless of moveset and stuff
    //attacks, intro and outro, are called in ActorCharacterBehaviour
    //i would like to put some of this stuff into constructors, but that comes at a later stage once, BG art included, all spritesheets are ready for such polishing

    private void Awake()
    {
        // Both lookups must succeed, because OnEnable writes into actor and characterBehaviour
        // without a null check.
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();
    }
    //base stuff for boxers: animations are made by us

    [Header("Basic animations")]
    public CharacterSpriteAnimation idle;
    /// <summary>
    /// Picked by PlayIdle only when this clip has sprites and HP is at or below MaxHP times
    /// Global.actor_lowHealth.
    /// </summary>
    public CharacterSpriteAnimation idleLowLife; //used if above 0
    public CharacterSpriteAnimation walk;
    public CharacterSpriteAnimation run;
    public CharacterSpriteAnimation runAway;
    public CharacterSpriteAnimation jump_squat;
    public CharacterSpriteAnimation jump_up;
    public CharacterSpriteAnimation fall;
    public CharacterSpriteAnimation land;
    public CharacterSpriteAnimation changeLane; //used when going left or right
    public CharacterSpriteAnimation block;
    public CharacterSpriteAnimation beGrabbed; //be grabbed is the enemy's animation
    public CharacterSpriteAnimation getHit;
    public CharacterSpriteAnimation knockedback;
    public CharacterSpriteAnimation knockedback_up;
    public CharacterSpriteAnimation knockedback_down;
    public CharacterSpriteAnimation knockedback_front;
    public CharacterSpriteAnimation knockedback_back;
    public CharacterSpriteAnimation grounded;
    public CharacterSpriteAnimation standUp;
    public CharacterSpriteAnimation tired;
    public CharacterSpriteAnimation stunned;
    public CharacterSpriteAnimation shocked;
    public CharacterSpriteAnimation win;
    public CharacterSpriteAnimation lose;
    public CharacterSpriteAnimation dead;

    /// <summary>
    /// Registration depends on GlobalAnimationHandler.instance already existing; a handler enabled
    /// before it is never added, so it never animates.
    /// </summary>
    private void OnEnable()
    {
        if (GlobalAnimationHandler.instance != null)
            GlobalAnimationHandler.instance.AddToList(this);

        actor.animationHandler = this;
        characterBehaviour.animationHandler = this;
    }

    private void OnDisable()
    {
        if (GlobalAnimationHandler.instance != null)
            GlobalAnimationHandler.instance.RemoveFromList(this);
    }

    void Start()
    {
        currentSprite = spriteRenderer.sprite;
        PlayIdle();
    }

    public Actor GetActor()
    {
        return actor;
    }

    //for now, this is managed on call, while the animation itself is managed on the GlobalAnimationHandler. This is because too many animations running per frame creates conflicts
    //we might change it in the future, but for now it allows us to manage each individual animation easier;
    #region Animation creation
    public void FindSpriteFrame()
    {
        // totalFrameCount is the running sum of frames up to and including the current sprite, so
        // the next sprite starts once frameCount passes it. For sprites held 2, 3 and 1 frames the
        // sums are 2, 5 and 6, and frameCount 3 moves spriteCount from 0 to 1. The whole step
        // waits until overallFrameCount passes delayFrames.
        if (overallFrameCount > currentSpriteAnimation.delayFrames)
        {
            if (frameCount > totalFrameCount)
            {
                // Reached only on the last sprite, after its frames have run out.
                if (spriteCount >= currentSpriteAnimation.spriteFrames.Length - 1)
                {
                    ignoreFallCondition = false;
                    oneCycle = true;
                    // createdEnd lives on the shared clip and is never reset in this class, so
                    // createOnEnd runs once per clip object, not once per play.
                    if (currentSpriteAnimation.createOnEnd != null && currentSpriteAnimation.createdEnd == false)
                    {
                        characterBehaviour.ExecuteAnimation(currentSpriteAnimation.createOnEnd, true);
                        currentSpriteAnimation.createdEnd = true;
                        if(actor.recoveryLag <= 0)
                        {
                            //if after this animation we're set to free state/targetting, allow being countered/guard broken
                            actor.activable_frame = true;
                        }
                    }


                    //if animation is set to loop, reset the values to do just that
                    if (currentSpriteAnimation.loop)
                    {
                        spriteCount = 0;
                        // -1 because the next tick increments before the frames are compared, so
                        // the loop starts again on frame 0.
                        frameCount = -1;
                        CheckCurrentTotalFrames();
                    }
                    else
                    {
                        //otherwise, check if there's another animation to play-and if there is, play it
                        if ((int)currentSpriteAnimation.returnToState != 0)
                        {
                            actor.TrySetState(currentSpriteAnimation.returnToState);
                        }
                        else if ((int)currentSpriteAnimation.returnToAnim != 0)
                        {
                            // Clearing forcePlay first lets the non-forced PlayAnimation inside
                            // GoToAnimation replace this clip; the flag is restored once it has.
                            CharacterSpriteAnimation finishedClip = currentSpriteAnimation;
                            bool finishedForcePlay = finishedClip.forcePlay;
                            finishedClip.forcePlay = false;
                            GoToAnimation(finishedClip.returnToAnim);
                            if (currentSpriteAnimation != finishedClip)
                            {
                                finishedClip.forcePlay = finishedForcePlay;
                            }
                            //we can also make animations leak here (make them playable while other animations/states are happening
                            //we may or may not use it, but for now it's here
                            oneCycle = true;
                        }
                        else if (currentSpriteAnimation.ChangeToAnim != null)
                        {
                            ActorCharacterBehaviour a = GetComponent<ActorCharacterBehaviour>();
                            if (a != null)
                            {
                                a.ExecuteAnimation(currentSpriteAnimation.ChangeToAnim, !currentSpriteAnimation.uninterupNewAnim);
                            }
                        }
                        else
                        {
                            //not in animation, short idle animation/freeze animation
                            notInAnimation = true;
                        }
                    }
                }
                else
                {

                    spriteCount++;
                    CheckCurrentTotalFrames();
                }
            }
        }
    }

    public void UnfoceAnimation()
    {
        currentSpriteAnimation.forcePlay = false;
    }

    //since each sprite in the frame can hold to a different amount of frames, this has to run every time a sprite is selected (so in bulk),
    //this allows us to know which sprite we should move on to
    //it might be heavy and can be changed for ease in the future
    private void CheckCurrentTotalFrames()
    {
        // Sums frames for sprites 0 through spriteCount inclusive, so the result is where the
        // current sprite ends. With frames 2, 3, 1 and spriteCount 1 this gives 5.
        totalFrameCount = 0;
        for (int i = 0; i < currentSpriteAnimation.spriteFrames.Length; i++)
        {
            totalFrameCount += currentSpriteAnimation.spriteFrames[i].frames;
            if (i >= spriteCount)
                break;
        }
    }

    //if you go to a specific frame, you have to find the relevant count number in sprites
    //it's a bit convoluted, since different sprites are held for a different amount of frames
    public void GoToFrame(int frame)
    {
        // Searches for the sprite whose range covers the requested frame; when no sprite matches,
        // spriteCount stays as it was.
        frameCount = frame;
        totalFrameCount = 0;

        int temp = 0;

        for (int i = 0; i < currentSpriteAnimation.spriteFrames.Length; i++)
        {
            totalFrameCount += currentSpriteAnimation.spriteFrames[i].frames;
            if (i + 1 > currentSpriteAnimation.spriteFrames.Length)
                break;

            // temp is the start of sprite i, so the test matches frames within sprite i and
            // then stores i.
            temp = totalFrameCount - currentSpriteAnimation.spriteFrames[i].frames;

            if (frameCount >= temp && frameCount < totalFrameCount)
            {
                spriteCount = i;
                break;
            }
        }
    }

    /*from this point on, we check community frames: additions to the animation, they are created and destroyed like everything else by the animation (and all these functions are checked in the GlobalAnimationHandler.cs)
   they're the same way, they're fetched from the pool in order to avoid AwakeEnable destruction and creation (especially for audio sources, which are very heavy on performance)*/

    //spawn additional effects (not hitbox, not audio, but rather particles for dust/landing or whatever fits best)
    //it's framing - if the frame number is the same in the effects frame, it'll trigger. It's the same across all of these variables, so I won't be adding the same comment for all of these
    public void CheckEffects()
    {
        if (currentSpriteAnimation.effects.Length != 0)
        {
            for (int i = 0; i < currentSpriteAnimation.effects.Length; i++)
            {
                // The effect, SFX, colour, enable and disable checks all compare against
                // frameCount, which restarts for each loop, so a looping clip fires them again
                // every cycle.
                if (frameCount == currentSpriteAnimation.effects[i].frame)
                {
                    GameObject temp;
                    if (characterBehaviour.facingRight)
                    {
                        // The pooled effect is mirrored on X when the character faces left.
                        temp = EffectsPool.instance.GetEffect(currentSpriteAnimation.effects[i].effect, Vector3.one, transform);
                    }
                    else
                    {
                        temp = EffectsPool.instance.GetEffect(currentSpriteAnimation.effects[i].effect, new Vector3(-1.0f, 1.0f, 1.0f), transform);
                    }

                    if (temp != null)
                    {
                        temp.transform.position = transform.position;
                        temp.SetActive(true);
                    }
                }
            }
        }
    }

    public void CheckSFX()
    {
        if (currentSpriteAnimation.sfxs.Length != 0)
        {
            for (int i = 0; i < currentSpriteAnimation.sfxs.Length; i++)
            {
                if (frameCount == currentSpriteAnimation.sfxs[i].frame && SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(currentSpriteAnimation.sfxs[i].sfx, transform.position);
                }
            }
        }
    }

    public void CheckColors()
    {
        if (currentSpriteAnimation.colorFrames.Length != 0)
        {
            for (int i = 0; i < currentSpriteAnimation.colorFrames.Length; i++)
            {
                if (currentSpriteAnimation.colorFrames[i] != null && currentSpriteAnimation.colorFrames[i].changeInFrame == frameCount)
                {
                    spriteRenderer.color = currentSpriteAnimation.colorFrames[i].color;
                }
            }
        }
    }

    /*most animations don't have these, but it's here for the sake of modularity, all the relevant variables in the sprite animation are also in this class
     the animation class is a serializable unlike this class (it's the sprite animation), and as such they have another role too*/

    public void CheckEnables()
    {
        if (currentSpriteAnimation.enables.Length != 0)
        {
            for (int i = 0; i < currentSpriteAnimation.enables.Length; i++)
            {
                if (currentSpriteAnimation.enables[i] != null && frameCount == currentSpriteAnimation.enables[i].frame && currentSpriteAnimation.enables[i].effect != null)
                {
                    currentSpriteAnimation.enables[i].effect.SetActive(true);
                }
            }
        }
    }

    public void CheckDisables()
    {
        if (currentSpriteAnimation.disables.Length != 0)
        {
            for (int i = 0; i < currentSpriteAnimation.disables.Length; i++)
            {
                if (currentSpriteAnimation.disables[i] != null && frameCount == currentSpriteAnimation.disables[i].frame && currentSpriteAnimation.disables[i].effect != null)
                {
                    currentSpriteAnimation.disables[i].effect.SetActive(false);
                }
            }
        }
    }
    #endregion

    //if animations have to be applied from outside the character
    public void GoToAnimation(CharacterBasicActions anim)
    {
        switch (anim)
        {
            case CharacterBasicActions.none:
                // none steps spriteCount back by one, and does not change the clip.
                spriteCount--;
                break;
            case CharacterBasicActions.idle:
                PlayIdle();
                break;
            case CharacterBasicActions.walk:
                PlayWalk();
                break;
            case CharacterBasicActions.run:
                PlayRun();
                break;
            case CharacterBasicActions.jump_squat:
                PlayJumpSquat();
                break;
            case CharacterBasicActions.jump_up:
                PlayJumpUp();
                break;
            case CharacterBasicActions.fall:
                PlayFall();
                break;
            case CharacterBasicActions.land:
                PlayLand();
                break;
            case CharacterBasicActions.changeLane:
                PlayChangeLane();
                break;
            case CharacterBasicActions.block:
                PlayBlock();
                break;
            case CharacterBasicActions.beGrabbed:
                PlayBeGrabbed();
                break;
            case CharacterBasicActions.getHit:
                PlayGetHit();
                break;
            case CharacterBasicActions.knockedback:
                PlayKnockedback();
                break;
            case CharacterBasicActions.grounded:
                PlayGrounded();
                break;
            case CharacterBasicActions.standUp:
                PlayStandup();
                break;
            case CharacterBasicActions.tired:
                PlayTired();
                break;
            case CharacterBasicActions.stunned:
                PlayStunned();
                break;
            case CharacterBasicActions.shocked:
                PlayShocked();
                break;
            case CharacterBasicActions.dead:
                PlayDead();
                break;
        }
    }

    /*IDLE: ANIMATION: this plays at small intervals during so many states, that we'll have to check for every single variable and lethality to bake it into one-ish
     that being said, it has to deal with a lot of variables, so it will check for every single case it's subjected to
     this is a basic, always played (but can be interrupted) animation that eventually cycles into another animation-it cannot contain attacks but it does have a lot more relevance in the animation pipeline*/

    //function used for frozen moments in the game
    public void PlayFrozenTimeAnimation(CharacterSpriteAnimation clip)
    {
        if (clip == null)
            return;

        //no need to play the same exact animation again
        if (currentSpriteAnimation == clip)
        {
            return;
        }

        //if animation set is empty
        if (clip.spriteFrames.Length == 0)
        {
            return;
        }

        currentSpriteAnimation = clip;
        frameCount = -1;
        spriteCount = 0;
        animationTotalFrames = 0;
        overallFrameCount = 0;
        CheckCurrentTotalFrames();
        oneCycle = false;

        for (int i = 0; i < clip.spriteFrames.Length; i++)
        {
            animationTotalFrames += clip.spriteFrames[i].frames;
        }

        // The coroutine starts before the freeze is requested.
        StartCoroutine(PlayInTimeFreeze());

        //set the animation to be truly unskippable by freezing the rest of the game's animations
        TimeHandler.instance.SetFreezeFrames(animationTotalFrames);
    }

    private IEnumerator PlayInTimeFreeze()
    {
        while (true)
        {
            // Uses real time, and the fixed timestep as the tick length, so the clip keeps playing
            // while the freeze stops scaled-time animation.
            yield return new WaitForSecondsRealtime(Time.fixedDeltaTime);
            if(GeneralGameController.instance.IsPaused() == false)
            {
                frameCount++;
                overallFrameCount++;
                if (overallFrameCount >= animationTotalFrames)
                    break;

                FindSpriteFrame();
                if (spriteRenderer.sprite != currentSpriteAnimation.spriteFrames[spriteCount].sprite)
                {
                    spriteRenderer.sprite = currentSpriteAnimation.spriteFrames[spriteCount].sprite;
                }
            }
        }
        // Pushes frameCount past the current sprite's end so FindSpriteFrame runs the end-of-clip
        // logic (loop, return state or next animation).
        frameCount = totalFrameCount + 1; //sets it to end the sprite!
                                          //trigger last non loop frame
        FindSpriteFrame();
        if (currentSprite != currentSpriteAnimation.spriteFrames[spriteCount].sprite)
        {
            currentSprite = currentSpriteAnimation.spriteFrames[spriteCount].sprite;
            spriteRenderer.sprite = currentSprite;
        }
    }

    ///                                                                     IDLE FUNCTION   \\\
    //the following section isn't explained since all these functions serve pretty much the same purpose: the reason why I'm explaining IDLE but not the rest
    //plus, these functions are meant to be erased before release when they are useless
    public bool PlayAnimation(CharacterSpriteAnimation clip, bool forcePlay = false)
    {
        if (clip == currentSpriteAnimation && forcePlay == false)
        {
            return true;
        }

        //null check
        if (clip == null)
        {
            return false;
        }

        //if animation set is empty
        if (clip.spriteFrames.Length == 0)
        {
            return false;
        }

        //slows down the actor regardless of the forcePlay
        if ((actor.non_activableFrames > 0 && !forcePlay) || (currentSpriteAnimation.forcePlay && !forcePlay))
        {
            return false;
        }

        currentSpriteAnimation = clip;
        frameCount = -1;
        spriteCount = 0;
        animationTotalFrames = 0;
        overallFrameCount = 0;
        CheckCurrentTotalFrames();
        notInAnimation = false;
        oneCycle = false;


        if (clip.ignoreFallCondition)
            ignoreFallCondition = true;

        //get the total frames for when the animation is done, its important for the character's states
        for (int i = 0; i < clip.spriteFrames.Length; i++)
        {
            animationTotalFrames += clip.spriteFrames[i].frames;
        }

        // -1, the default, leaves the actor's non-activable frames unchanged.
        if (clip.nonActivableFrames >= 0)
        {
            actor.SetNonActivableFrames(clip.nonActivableFrames);
        }

        if (clip.movementGameobject != null)
        {
            // A new movement object is created on each play; one created earlier is destroyed first.
            if (movementGameobject != null)
                Destroy(movementGameobject.gameObject);
            movementGameobject = Instantiate(clip.movementGameobject, transform);
        }
        else if (movementGameobject != null)
        {
            Destroy(movementGameobject.gameObject);
            movementGameobject = null;
        }

        return true;

    }

    public void PlayIdle()
    {
        if (actor != null)
        {
            if (idleLowLife.spriteFrames.Length > 0)
            {
                if (actor.HP <= actor.MaxHP * Global.actor_lowHealth)
                {
                    PlayAnimation(idleLowLife);
                    return;
                }
                else PlayAnimation(idle);
                return;
            }
            else PlayAnimation(idle);
            return;
        }

        PlayAnimation(idle);
    }

    public void PlayWalk()
    {
        PlayAnimation(walk);
    }

    public void PlayRun()
    {
        PlayAnimation(run);
    }

    public void PlayRunAway()
    {
        // An empty runAway clip falls back to run.
        if (runAway.spriteFrames.Length == 0)
        {
            PlayAnimation(run);
            return;
        }
        PlayAnimation(runAway);
    }

    public void PlayJumpSquat()
    {
        PlayAnimation(jump_squat);
    }

    public void PlayJumpUp()
    {
        PlayAnimation(jump_up);
    }

    public void PlayFall()
    {
        if (ignoreFallCondition) return;
        PlayAnimation(fall);
    }

    public void PlayLand()
    {
        PlayAnimation(land);
    }

    public void PlayChangeLane()
    {
        PlayAnimation(changeLane);
    }

    public bool PlayBlock()
    {
        return PlayAnimation(block);
    }

    public void PlayBeGrabbed()
    {
        PlayAnimation(beGrabbed);
    }

    public void PlayGetHit()
    {
        // Hits always interrupt, whatever clip is playing.
        PlayAnimation(getHit, true);
    }

    public void PlayKnockedback()
    {
        PlayAnimation(knockedback);
    }

    public void PlayKnockedback_Up()
    {
        if (knockedback_up.spriteFrames.Length > 0)
        {
            PlayAnimation(knockedback_up);
            return;
        }
        PlayKnockedback();
    }

    public void PlayKnockedback_Down()
    {
        // Checks the sprites of the direction being played; this is the
        // same in the Front and Back variants.
        if (knockedback_down.spriteFrames.Length > 0)
        {
            PlayAnimation(knockedback_down);
            return;
        }
        PlayKnockedback();
    }

    public void PlayKnockedback_Front()
    {
        if (knockedback_front.spriteFrames.Length > 0)
        {
            PlayAnimation(knockedback_front);
            return;
        }
        PlayKnockedback();
    }

    public void PlayKnockedback_Back()
    {
        if (knockedback_back.spriteFrames.Length > 0)
        {
            PlayAnimation(knockedback_back);
            return;
        }
        PlayKnockedback();
    }

    public void PlayGrounded()
    {
        PlayAnimation(grounded, true);
    }

    public void PlayStandup()
    {
        PlayAnimation(standUp);
    }

    public void PlayTired()
    {
        // Uses the clip's own forcePlay flag as the force argument.
        PlayAnimation(tired, tired.forcePlay);
    }

    public void PlayStunned()
    {
        PlayAnimation(stunned);
    }

    public void PlayShocked()
    {
        PlayAnimation(shocked);
    }

    public void PlayWin()
    {
        PlayAnimation(win);
    }

    public void PlayLose()
    {
        PlayAnimation(lose);
    }

    public void PlayDead()
    {
        PlayAnimation(dead, dead.forcePlay);
    }
}

#region Inspector script-only classes
/*This part goes over all the serializable classes that hold the inspector values for the animations above.
I wanted to keep everything here in order to avoid artifacts and that also makes it more organized in general. 
In theory, these could be converted into constructors in the future, but it's a less than optimal method, debugging wise and unit tests wise.
Also, most of these classes have the same names as other variables, so an extra Suffix should be added in the future (especially for a pure static approach).
*/
//just a clip class
[System.Serializable]
public class CharacterSpriteAnimation
{
    public bool forcePlay;
    public bool loop;
    [Tooltip("Disables the actor's acticable frames for X frames")]
    public int nonActivableFrames = -1;
    public bool startInRandomFrame; //randomize which sprite the animation begins with (if you're spawning in multiple boxers for example, they won't be exactly(too easy) in sync)
    public bool ignoreFallCondition;
    public int delayFrames;
    public SpriteFrames[] spriteFrames;
    /// <summary>
    /// Not serialized, so it resets to false when the asset is reloaded but persists across plays
    /// while the game is running.
    /// </summary>
    public bool createdEnd { get; set; }
    public Global.ActorStates returnToState;
    public CharacterBasicActions returnToAnim;
    public GameObject ChangeToAnim; //if an animation is over, we play another one of the same state
    public bool uninterupNewAnim;
    //the class of stuff included is relevant to the animation handler
    public EffectFrames[] effects; //instantiates from object pool
    public SFXFrames[] sfxs; //instantiates from object pool
    public SpriteColorFrames[] colorFrames;
    public EffectFrames[] enables; //game objects for example (used mainly for blocking)
    public EffectFrames[] disables;
    public AttackMovement movementGameobject;
    [Tooltip("Use with care: will freeze the game while animation is running")]
    public bool freezeGameOnAnimate;
    public GameObject createOnEnd;
}

//I know usually you do lists, but I wanted to force this out in the editor for now
[System.Serializable]
public class SpriteFrames
{
    public Sprite sprite;
    /// <summary>
    /// Number of fixed ticks this sprite is held.
    /// </summary>
    public int frames = 1;
}

[System.Serializable]
public class EffectFrames
{
    public GameObject effect;
    /// <summary>
    /// Tick number within the clip on which it fires; AnimationOverwrite spawns effects with a
    /// negative frame as soon as it is enabled.
    /// </summary>
    public int frame;
}

[System.Serializable]
public class SFXFrames
{
    [EventRef]
    public string sfx;
    public int frame;
}

[System.Serializable]
public class SpriteColorFrames
{
    public int changeInFrame;
    public Color color = Color.white;
}
#endregion
