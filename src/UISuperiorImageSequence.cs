/*
 * Plays a list of timed sprite animations on a UI Image, advancing by one frame count per Update
 * rather than by elapsed time. Each animation entry lists sprites with a frame length each, plus
 * sound and color cues keyed to frame numbers within the current pass. Update raises the counters
 * and fires the cues, then FindSpriteFrame decides whether to show the next sprite, repeat the
 * entry or step to another entry. CheckCurrentTotalFrames keeps the end frame of the current
 * sprite in totalFrameCount. OnEnable must run first, since it resets the counters and rolls the
 * first loop count.
 */
using UnityEngine;
using UnityEngine.UI;
// Maintains a list of sprites (set to "sequence" order) in an UI Image as an animation. You have to use Images instead of SpriteRenderers here!
public class UISuperiorImageSequence : MonoBehaviour
{
    public Image imageUI;
    private float frameTimeCounter;
    /// <summary>
    /// Frame position within the current pass of the current animation; it is -1 before the first
    /// Update so that it reads 0 there, and it is set back to -1 whenever a pass restarts.
    /// </summary>
    public int frameCount { get; set; }
    public int spriteCount { get; set; }
    /// <summary>
    /// Counts frames across passes and entries since enable and is only compared against
    /// delayFrames.
    /// </summary>
    public int overallFrameCount { get; set; }
    //Private Current Values
    int totalFrameCount;
    int animationTotalFrames;
    /// <summary>
    /// Instance spawned from a clip by PlayAnimation as a child of this object; the next call
    /// replaces or destroys it.
    /// </summary>
    AttackMovement movementGameobject;

    public bool loopSequence;

    /// <summary>
    /// OnEnable reads entry 0 directly, so the array needs at least one entry, and that entry needs
    /// a sprite when its delayFrames is 0.
    /// </summary>
    public SuperiorImageSequenceAnimation[] animation;

    private int animationIndex = 0;
    public Sprite currentSprite { get; set; }

    private void Awake()
    {
        if (imageUI == null)
        {
            imageUI = GetComponent<Image>();
        }
    }

    void OnEnable()
    {
        frameCount = -1;
        overallFrameCount = -1;
        spriteCount = 0;
        totalFrameCount = 0;
        animationIndex = 0;
        //if first animation doesn't have delay, set the first sprite
        if (animation[0].delayFrames == 0)
        {
            imageUI.sprite = animation[0].spriteFrames[0].sprite;
            currentSprite = animation[0].spriteFrames[0].sprite;
        }
        CheckCurrentTotalFrames();
        // Random.Range with ints excludes the upper bound, so loopRepeats (2,5) gives 2, 3 or 4,
        // and a loopCount of 2 means three passes in all; (-1,-1) returns -1, which
        // FindSpriteFrame treats as endless.
        animation[0].loopCount = Random.Range(animation[0].loopRepeats.x, animation[0].loopRepeats.y);
    }
    void Update()
    {
        frameTimeCounter = 0;
        frameCount++;
        overallFrameCount++;
        // Cues run before FindSpriteFrame, so they see the counter just incremented, before any
        // delay reset or pass restart.
        CheckSFX();
        CheckColors();
        FindSpriteFrame();
        // The sprite is pushed to the Image only when the chosen one differs from the one last
        // shown.
        if (currentSprite != animation[animationIndex].spriteFrames[spriteCount].sprite)
        {
            currentSprite = animation[animationIndex].spriteFrames[spriteCount].sprite;
            imageUI.sprite = currentSprite;
        }
    }

    //find what sprite should be played at the current frame
    public void FindSpriteFrame()
    {
        //reset frame count if we are still under delay frames
        if (overallFrameCount <= animation[animationIndex].delayFrames) frameCount = 0;
        else if (frameCount > totalFrameCount)
        {
            //check if we finish the current animation, try looping, if not move to another animation
            if (spriteCount >= animation[animationIndex].spriteFrames.Length - 1)
            {
                // Once the last sprite has run out, a looping entry with loopCount above 0 or
                // equal to -1 replays itself and counts down positive values. Otherwise, and for
                // every non-looping entry, control moves to the next entry, wraps to 0 when
                // loopSequence is set, or stays on the last entry; the entry then in place gets a
                // fresh loopCount.
                if (animation[animationIndex].loop) 
                {
                    if(animation[animationIndex].loopCount > 0 || animation[animationIndex].loopCount == -1)
                    {
                        if(animation[animationIndex].loopCount > 0)
                        {
                            animation[animationIndex].loopCount -= 1;
                        }
                    }
                    else
                    {
                        if (animationIndex < animation.Length - 1)
                        {
                            animationIndex++;
                        }
                        else if (loopSequence)
                        {
                            animationIndex = 0;
                        }
                        animation[animationIndex].loopCount = Random.Range(animation[animationIndex].loopRepeats.x, animation[animationIndex].loopRepeats.y);
                    }
                }
                else
                {
                    if (animationIndex < animation.Length - 1)
                    {
                        animationIndex++;
                    }
                    else if (loopSequence)
                    {
                        animationIndex = 0;
                    }
                    animation[animationIndex].loopCount = Random.Range(animation[animationIndex].loopRepeats.x, animation[animationIndex].loopRepeats.y);
                }
                // Restarting at -1 makes the next Update read frame 0 of the new pass.
                spriteCount = 0;
                frameCount = -1;
                CheckCurrentTotalFrames();
            }
            //not done with the current animation, move to next sprite frame
            else
            {
                // frameCount is not reset per sprite, so each sprite ends at a cumulative total:
                // with lengths 3 and 2, sprite 0 shows until frameCount passes 3 and sprite 1
                // until it passes 5.
                spriteCount++;
                CheckCurrentTotalFrames();
            }
        }

    }
    //get current total frames of this animation for the current sprite frame 
    void CheckCurrentTotalFrames()
    {
        totalFrameCount = 0;
        // Sums the lengths of sprites 0 through spriteCount inclusive, because the break comes
        // only after entry spriteCount has been added.
        for (int i = 0; i < animation[animationIndex].spriteFrames.Length; i++)
        {
            totalFrameCount += animation[animationIndex].spriteFrames[i].frames;
            if(i >= spriteCount)
            {
                break;
            }
        }
    }
    //go to this specific frame in the animation
    public void GoToFrame(int frame)
    {
        // Only the counter moves, and FindSpriteFrame advances at most one sprite per Update. A
        // forward jump therefore catches up over several frames, and a backward jump leaves the
        // sprite where it is until the counter passes its end again.
        frameCount = frame;
    }
    //check if sound effect should be played on this frame
    public void CheckSFX()
    {
        for (int i = 0; i < animation[animationIndex].sfxs.Length; i++)
        {
            // Matches frameCount within the current pass, so a cue fires again on every loop pass;
            // sounds are skipped when no SoundEffectsHandler instance exists.
            if (frameCount == animation[animationIndex].sfxs[i].frame)
            {
                if (SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(animation[animationIndex].sfxs[i].sfx, transform.position);
                }
            }
        }
    }
    //check if image should change color
    public void CheckColors()
    {
        for (int i = 0; i < animation[animationIndex].colorFrames.Length; i++)
        {
            // A color set here stays until another cue changes it; if several cues match one
            // frame, the last one wins.
            if (animation[animationIndex].colorFrames[i].changeInFrame == frameCount)
            {
                imageUI.color = animation[animationIndex].colorFrames[i].color;
            }
        }
    }
    /// <summary>
    /// Resets the counters with overallFrameCount at 0 and sums the clip's frame lengths into
    /// animationTotalFrames. A clip that has a movement object spawns it as a child and destroys
    /// any earlier instance, while a clip without one only removes the old instance.
    /// </summary>
    public void PlayAnimation(CharacterSpriteAnimation clip, bool forcePlay = false)
    {
        // A missing or empty clip is not played.
        if (clip != null && clip.spriteFrames.Length > 0)
        {
            frameCount = -1;
            spriteCount = 0;

            animationTotalFrames = 0;
            overallFrameCount = 0;
            CheckCurrentTotalFrames();
            for (int i = 0; i < clip.spriteFrames.Length; i++)
            {
                animationTotalFrames += clip.spriteFrames[i].frames;
            }
            if(clip.movementGameobject != null)
            {
                if(movementGameobject != null)
                    Destroy(movementGameobject.gameObject);
                movementGameobject = Instantiate(clip.movementGameobject, transform);
            }
            else
            {
                if(movementGameobject != null)
                {
                    Destroy(movementGameobject.gameObject);
                    movementGameobject = null;
                }
            }
        }
    }

}
[System.Serializable]
public class SuperiorImageSequenceAnimation
{
    public bool loop;
    /// <summary>
    /// Runtime counter rolled from loopRepeats; as an auto-property, Unity does not serialize it.
    /// </summary>
    public int loopCount { get; set; }
    [Tooltip("If looped, times the sequence will loop before moving on.\nRandom between the two numbers. -1 for loop forever")]
    public Vector2Int loopRepeats;

    public bool startInRandomFrame;
    public int delayFrames;
    public SpriteFrames[] spriteFrames;
    public SFXFrames[] sfxs;
    public SpriteColorFrames[] colorFrames;

}
