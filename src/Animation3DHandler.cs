/*
 * Plays frame-by-frame mesh animations, where each clip holds meshFrames and each entry is shown
 * for a number of fixed ticks. FixedUpdate advances frameCount (ticks in the current pass) and
 * overallFrameCount (ticks since the clip started). It then fires effects and sounds whose frame
 * matches, and FindSpriteFrame moves spriteCount past each mesh boundary so the mesh filter can be
 * swapped. When a clip ends it loops, hands off to an actor state, a basic animation or a chained
 * clip, or sets notInAnimation. PlayAnimation resets all counters for a new clip;
 * PlayFrozenTimeAnimation instead steps the clip from a real-time coroutine while TimeHandler
 * freezes the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animation3DHandler : MonoBehaviour
{

    [Header("Controller")]
    public MeshFilter meshFilter;
    public FrameByFrame3DAnimation currentAnimation;

    /// <summary>
    /// Reset to -1 by each new clip or loop, so the next tick's increment lands on 0.
    /// </summary>
    public int frameCount { get; set; }
    public int spriteCount { get; set; }

    /// <summary>
    /// Reset only when a clip starts, not on loop, so a clip's delayFrames holds back only its
    /// first pass.
    /// </summary>
    public int overallFrameCount { get; set; }
    /// <summary>
    /// Sum of mesh durations up to and including spriteCount; FindSpriteFrame moves to the next
    /// mesh once frameCount passes it.
    /// </summary>
    int totalFrameCount;
    /// <summary>
    /// Sum of every mesh duration in the current clip; used as the freeze length and the
    /// coroutine's end point.
    /// </summary>
    int animationTotalFrames;
    /// <summary>
    /// Spawned from the clip's movementGameobject as a child; it is destroyed whenever another clip
    /// is played.
    /// </summary>
    AttackMovement movementGameobject;

    public bool notInAnimation { get; set; }
    public bool oneCycle { get; set; }
    public Mesh currentMesh { get; set; }

    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;

    /// <summary>
    /// PlayFall does nothing while this is true; it is cleared each time a clip finishes its last
    /// mesh.
    /// </summary>
    bool ignoreFallCondition;

    [Header("Basic animations")]
    public FrameByFrame3DAnimation idle;
    public FrameByFrame3DAnimation walk;
    public FrameByFrame3DAnimation run;
    public FrameByFrame3DAnimation runAway;
    public FrameByFrame3DAnimation jump_squat;
    public FrameByFrame3DAnimation jump_up;
    public FrameByFrame3DAnimation fall;
    public FrameByFrame3DAnimation land;
    public FrameByFrame3DAnimation changeLane;

    public FrameByFrame3DAnimation block;

    public FrameByFrame3DAnimation beGrabbed;
    public FrameByFrame3DAnimation getHit;
    public FrameByFrame3DAnimation knockedback;
    public FrameByFrame3DAnimation knockedback_up;
    public FrameByFrame3DAnimation knockedback_down;
    public FrameByFrame3DAnimation knockedback_front;
    public FrameByFrame3DAnimation knockedback_back;
    public FrameByFrame3DAnimation grounded;
    public FrameByFrame3DAnimation standUp;

    public FrameByFrame3DAnimation tired;

    public FrameByFrame3DAnimation stunned;
    public FrameByFrame3DAnimation shocked;

    public FrameByFrame3DAnimation dead;

    private void Awake()
    {
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();
    }

    private void OnEnable()
    {
        if (characterBehaviour != null)
        {
            // Registers this handler with the character behaviour on every enable, so its calls
            // reach the current instance.
            characterBehaviour.animation3DHandler = this;
        }
    }

    private void OnDisable()
    {
    }

    private void Start()
    {
        // Cached before PlayIdle so FixedUpdate can compare mesh references and only assign the
        // filter when the mesh actually changes.
        currentMesh = meshFilter.mesh;
        PlayIdle();
    }

    private void FixedUpdate()
    {
        // While paused no counter moves, so effects, sounds and meshes all hold their place.
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }
        frameCount++;
        overallFrameCount++;
        // Effects and sounds are matched against the already incremented frameCount, before the
        // mesh index is updated for this tick.
        CheckEffects();
        CheckSFX();
        FindSpriteFrame();
        // spriteCount can be -1 after GoToAnimation(none) at index 0; the guard skips the mesh
        // lookup then.
        if (spriteCount >= 0 && currentAnimation.meshFrames.Length > 0 && currentMesh != currentAnimation.meshFrames[spriteCount].mesh)
        {
            currentMesh = currentAnimation.meshFrames[spriteCount].mesh;
            meshFilter.mesh = currentMesh;
        }
    }

    public Actor GetActor()
    {
        return actor;
    }

    public void FindSpriteFrame()
    {
        // With delayFrames 2, nothing advances until overallFrameCount reaches 3.
        if (overallFrameCount > currentAnimation.delayFrames)
        {
            // Example with frames {3,2}: totalFrameCount starts at 3, spriteCount becomes 1 (total
            // 5) when frameCount reaches 4, and the end-of-clip branch runs when frameCount
            // reaches 6.
            if (frameCount > totalFrameCount)
            {
                if (spriteCount < currentAnimation.meshFrames.Length - 1)
                {
                    spriteCount++;
                    CheckCurrentTotalFrames();
                }
                else
                {
                    ignoreFallCondition = false;
                    // createdEnd is stored on the clip object itself, so createOnEnd runs once per
                    // clip object until that flag is cleared. activable_frame is set at the same
                    // time.
                    if (currentAnimation.createOnEnd != null && !currentAnimation.createdEnd)
                    {
                        characterBehaviour.ExecuteAnimation(currentAnimation.createOnEnd, false);
                        currentAnimation.createdEnd = true;
                        actor.activable_frame = true;
                    }

                    // Precedence at clip end is loop, then returnToState, then
                    // returnToCharacterAnim, then ChangeToAnim, and otherwise notInAnimation.
                    // Without a loop, this branch runs again every tick until a new clip resets
                    // frameCount and spriteCount.
                    if (currentAnimation.loop)
                    {
                        spriteCount = 0;
                        // -1 makes the next increment start the pass at 0, the same as a fresh
                        // PlayAnimation.
                        frameCount = -1;
                        CheckCurrentTotalFrames();
                    }
                    else if (currentAnimation.returnToState != Global.ActorStates.state_none)
                    {
                        actor.TrySetState(currentAnimation.returnToState);
                    }
                    else if (currentAnimation.returnToCharacterAnim != CharacterBasicActions.none)
                    {
                        GoToAnimation(currentAnimation.returnToCharacterAnim);
                        // oneCycle is set after the switch, so it holds even though the called
                        // Play method has just reset the counters.
                        oneCycle = true;
                    }
                    else if (currentAnimation.ChangeToAnim != null)
                    {
                        // This local shadows the field and fetches the component again.
                        ActorCharacterBehaviour characterBehaviour = GetComponent<ActorCharacterBehaviour>();
                        if (characterBehaviour != null)
                        {
                            characterBehaviour.ExecuteAnimation(currentAnimation.ChangeToAnim, true);
                        }
                    }
                    else
                    {
                        notInAnimation = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds durations from index 0 through spriteCount and stops there. With frames {3,2,4} and
    /// spriteCount 1 the result is 5, and an empty meshFrames gives 0.
    /// </summary>
    void CheckCurrentTotalFrames()
    {
        totalFrameCount = 0;
        for (int i = 0; i < currentAnimation.meshFrames.Length; i++)
        {
            totalFrameCount += currentAnimation.meshFrames[i].frames;
            if (i >= spriteCount)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Sets frameCount and picks the mesh whose span contains it; a frame past the last span
    /// leaves spriteCount unchanged.
    /// </summary>
    public void GoToFrame(int frame)
    {
        frameCount = frame;
        // totalFrameCount ends as the sum through the chosen mesh, so FindSpriteFrame's next
        // boundary is right. A frame past the end leaves it at the full clip length.
        totalFrameCount = 0;
        for (int i = 0; i < currentAnimation.meshFrames.Length; i++)
        {
            totalFrameCount += currentAnimation.meshFrames[i].frames;
            // Mesh i spans [sum before i, sum through i), so with frames {3,2,4} frame 4 yields
            // index 1.
            if (frameCount >= totalFrameCount - currentAnimation.meshFrames[i].frames && frameCount < totalFrameCount)
            {
                spriteCount = i;
                return;
            }
        }
    }

    /// <summary>
    /// Every effect whose frame equals frameCount is spawned, flipped on x when facing left, and
    /// placed at this transform. Looping replays them each pass because frameCount restarts.
    /// </summary>
    public void CheckEffects()
    {
        for (int i = 0; i < currentAnimation.effects.Length; i++)
        {
            if (frameCount == currentAnimation.effects[i].frame)
            {
                GameObject effect;
                if (characterBehaviour.facingRight)
                {
                    effect = EffectsPool.instance.GetEffect(currentAnimation.effects[i].effect, Vector3.one, transform);
                }
                else
                {
                    effect = EffectsPool.instance.GetEffect(currentAnimation.effects[i].effect, new Vector3(-1f, 1f, 1f), transform);
                }
                effect.transform.position = transform.position;
                effect.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Every sound whose frame equals frameCount is played at this position, and skipped silently
    /// when there is no SoundEffectsHandler.
    /// </summary>
    public void CheckSFX()
    {
        for (int i = 0; i < currentAnimation.sfxs.Length; i++)
        {
            if (frameCount == currentAnimation.sfxs[i].frame)
            {
                if (SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(currentAnimation.sfxs[i].sfx, transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Maps a basic action to its Play method. Values with no case leave the animation unchanged.
    /// </summary>
    public void GoToAnimation(CharacterBasicActions anim)
    {
        switch (anim)
        {
            case CharacterBasicActions.none:
                // Steps back one mesh without touching frameCount; from index 0 this gives -1,
                // which FixedUpdate's guard tolerates.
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

    /// <summary>
    /// Resets the counters like PlayAnimation, but ignores non_activableFrames and forcePlay and
    /// leaves movementGameobject alone. It then starts the real-time stepping and asks TimeHandler
    /// to freeze for the clip's full length.
    /// </summary>
    public void PlayFrozenTimeAnimation(FrameByFrame3DAnimation clip)
    {
        if (clip != null && clip.meshFrames.Length != 0 && clip != currentAnimation)
        {
            currentAnimation = clip;
            frameCount = -1;
            spriteCount = 0;
            animationTotalFrames = 0;
            overallFrameCount = 0;
            CheckCurrentTotalFrames();
            for (int i = 0; i < clip.meshFrames.Length; i++)
            {
                animationTotalFrames += clip.meshFrames[i].frames;
            }
            StartCoroutine(PlayInTimeFreeze());
            TimeHandler.instance.SetFreezeFrames(animationTotalFrames);
        }
    }

    /// <summary>
    /// Waits fixedDeltaTime of real time per step, so the clip advances while game time is frozen;
    /// a pause only holds it. With frames {3,2} the loop exits when overallFrameCount reaches 5,
    /// before that tick's mesh lookup.
    /// </summary>
    IEnumerator PlayInTimeFreeze()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(Time.fixedDeltaTime);
            if (!GeneralGameController.instance.IsPaused())
            {
                frameCount++;
                overallFrameCount++;
                if (overallFrameCount >= animationTotalFrames)
                {
                    break;
                }
                FindSpriteFrame();

                if (meshFilter.mesh != currentAnimation.meshFrames[spriteCount].mesh)
                {
                    meshFilter.mesh = currentAnimation.meshFrames[spriteCount].mesh;
                }
            }
        }
        frameCount = totalFrameCount + 1; //This is so can i change the animation and sprites change immediately
        FindSpriteFrame();
        // Unlike the loop above, this also updates currentMesh, keeping FixedUpdate's reference
        // check in sync.
        if (currentMesh != currentAnimation.meshFrames[spriteCount].mesh)
        {
            currentMesh = currentAnimation.meshFrames[spriteCount].mesh;
            meshFilter.mesh = currentMesh;
        }
    }

    public void PlayAnimation(FrameByFrame3DAnimation clip, bool forcePlay = false)
    {
        // Null or empty clips are ignored. Restarting the current clip, or playing while the actor
        // still has non-activable frames, needs forcePlay.
        if (clip != null && clip.meshFrames.Length != 0 && (clip != currentAnimation || forcePlay) && (actor.non_activableFrames <= 0 || forcePlay)) 
        {
            currentAnimation = clip;
            frameCount = -1;
            spriteCount = 0;
            animationTotalFrames = 0;
            overallFrameCount = 0;
            CheckCurrentTotalFrames();
            for (int i = 0; i < clip.meshFrames.Length; i++)
            {
                animationTotalFrames += clip.meshFrames[i].frames;
            }
            // A negative nonActivableFrames leaves the actor's count as it is.
            if (clip.nonActivableFrames >= 0)
            {
                actor.SetNonActivableFrames(clip.nonActivableFrames);
            }
            if (clip.movementGameobject != null)
            {
                // Any existing movement object is destroyed before the new one is spawned, so at
                // most one exists at a time.
                if (movementGameobject != null)
                    Destroy(movementGameobject.gameObject);
                movementGameobject = Instantiate(clip.movementGameobject, transform);
            }
            else if (movementGameobject != null)
            {
                Destroy(movementGameobject.gameObject);
                movementGameobject = null;
            }
        } 
    }

    //BASIC ANIMATIONS
    public void PlayIdle()
    {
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
        // Falls back to run when runAway has no meshes; the knockedback variants below fall back
        // to knockedback the same way.
        if(runAway.meshFrames.Length == 0)
        {
            PlayAnimation(run);
        }
        else
        {
            PlayAnimation(runAway);
        }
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
        if(!ignoreFallCondition)
        {
            PlayAnimation(fall);
        }
    }

    public void PlayLand()
    {
        PlayAnimation(land);
    }

    public void PlayChangeLane()
    {
        PlayAnimation(changeLane);
    }

    public void PlayBlock()
    {
        PlayAnimation(block);
    }

    public void PlayBeGrabbed()
    {
        PlayAnimation(beGrabbed);
    }

    public void PlayGetHit()
    {
        // Forced, so a hit restarts even when getHit is already playing or the actor has
        // non-activable frames; grounded below does the same.
        PlayAnimation(getHit, true);
    }

    public void PlayKnockedback()
    {
        PlayAnimation(knockedback);
    }

    public void PlayKnockedback_Up()
    {
        if (knockedback_up.meshFrames.Length != 0)
        {
            PlayAnimation(knockedback_up);
        }
        else
        {
            PlayKnockedback();
        }
    }

    public void PlayKnockedback_Down()
    {
        if (knockedback_down.meshFrames.Length != 0)
        {
            PlayAnimation(knockedback_down);
        }
        else
        {
            PlayKnockedback();
        }
    }

    public void PlayKnockedback_Front()
    {
        if (knockedback_front.meshFrames.Length != 0)
        {
            PlayAnimation(knockedback_front);
        }
        else
        {
            PlayKnockedback();
        }
    }

    public void PlayKnockedback_Back()
    {
        if (knockedback_back.meshFrames.Length != 0)
        {
            PlayAnimation(knockedback_back);
        }
        else
        {
            PlayKnockedback();
        }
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
        PlayAnimation(tired);
    }

    public void PlayStunned()
    {
        PlayAnimation(stunned);
    }

    public void PlayShocked()
    {
        PlayAnimation(shocked);
    }

    public void PlayDead()
    {
        PlayAnimation(dead);
    }

}
