/*
 * Plays a frame-by-frame sprite animation on a SpriteRenderer, stepping once per FixedUpdate tick
 * while the game is not paused, and applies per-frame effects, sounds and tint colors. OnEnable
 * and PlayAnimation reset the shared counters. Each tick advances frameCount and
 * overallFrameCount, fires the entries whose frame equals frameCount, and lets FindSpriteFrame
 * choose spriteCount. The sprite is assigned only when it differs from currentSprite. The running
 * total from CheckCurrentTotalFrames makes frameCount count across all sprites instead of per
 * sprite. At the end the sequence loops, deactivates the GameObject, or holds the last sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvancedSpriteSequence : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public bool loop;

    public int frameCount { get; set; }
    public int spriteCount { get; set; }
    public int overallFrameCount { get; set; }

    /// <summary>
    /// Sum of the frames of sprites 0 through spriteCount, compared against frameCount to decide
    /// when to advance.
    /// </summary>
    int totalFrameCount = 0;
    int animationTotalFrames = 0;
    public bool deactivateOnEnd;

    AttackMovement movementGameobject;

    public Sprite currentSprite { get; set;}

    public AdvancedSpriteSequenceAnimation animation;

    private void Awake()
    {
        if (spriteRenderer == null)
            spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        frameCount = -1;
        overallFrameCount = -1;
        spriteCount = 0;
        CheckCurrentTotalFrames();
        // currentSprite is always the first sprite, even with a delay, so the comparison in
        // FixedUpdate sees no change; FindSpriteFrame displays it when the delay ends.
        if(animation.delayFrames == 0)
            spriteRenderer.sprite = animation.spriteFrames[0].sprite;
        currentSprite = animation.spriteFrames[0].sprite;
    }

    void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused())
            return;


        frameCount++;
        overallFrameCount++;

        CheckEffects();
        CheckSFX();
        // Colors, like effects and sounds, use frameCount before FindSpriteFrame may change it in
        // this tick.
        CheckColors();

        FindSpriteFrame();
        if (currentSprite != animation.spriteFrames[spriteCount].sprite)
        {
            currentSprite = animation.spriteFrames[spriteCount].sprite;
            spriteRenderer.sprite = currentSprite;
        }
    }
    /// <summary>
    /// While overallFrameCount is at most delayFrames, frameCount is held at 0. On the tick it
    /// equals delayFrames, the stored first sprite is displayed. With delayFrames 2 after OnEnable,
    /// that is the third tick (overallFrameCount 0, 1, 2).
    /// </summary>
    public void FindSpriteFrame()
    {
        if (overallFrameCount <= animation.delayFrames)
        {
            frameCount = 0;
            if (overallFrameCount == animation.delayFrames)
                spriteRenderer.sprite = currentSprite;
            return;
        }

        // Advancing does not reset frameCount. With frames 2 and 3, sprite 0 ends when frameCount
        // reaches 3, and the total becomes 5.
        if (frameCount > totalFrameCount)
        {
            if (spriteCount >= animation.spriteFrames.Length - 1)
            {
                // Looping returns to sprite 0 with frameCount -1, so the next tick counts from 0;
                // otherwise spriteCount stays on the last sprite.
                if (loop == true)
                {
                    spriteCount = 0;
                    frameCount = -1;
                    CheckCurrentTotalFrames();
                }
                else
                {
                    if (deactivateOnEnd == true)
                    {
                        gameObject.SetActive(false);
                    }
                }
            } else
            {
                spriteCount++;
                CheckCurrentTotalFrames();
            }
        }
    }

    /// <summary>
    /// Sums the frames of indices 0 through spriteCount inclusive, stopping after that entry;
    /// spriteCount 0 gives just the first sprite's frames.
    /// </summary>
    void CheckCurrentTotalFrames()
    {
        totalFrameCount = 0;

        for(int i = 0; i < animation.spriteFrames.Length; i++)
        {
            totalFrameCount += animation.spriteFrames[i].frames;

            if (i >= spriteCount)
                break;
        }
    }

    /// <summary>
    /// Sets frameCount alone; spriteCount catches up one sprite per tick through FindSpriteFrame.
    /// </summary>
    public void GoToFrame(int frame)
    {
        frameCount = frame;
    }


    public void CheckEffects()
    {
        for(int i = 0; i < animation.effects.Length; i++)
        {
            if(frameCount == animation.effects[i].frame)
            {
                GameObject child = EffectsPool.instance.GetEffect(animation.effects[i].effect);
                child.transform.position = transform.position;
                child.SetActive(true);
            }
        }
    }

    public void CheckSFX()
    {
        for (int i = 0; i < animation.sfxs.Length; i++)
        {
            if (frameCount == animation.sfxs[i].frame)
            {
                if (SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(animation.sfxs[i].sfx, transform.position);
                }
            }
        }
    }
    /// <summary>
    /// Each matching entry sets the renderer color, which stays until another entry matches; when
    /// several share a frame, the last in the array wins.
    /// </summary>
    public void CheckColors()
    {
        for (int i = 0; i < animation.colorFrames.Length; i++)
        {
            if(animation.colorFrames[i].changeInFrame == frameCount)
            {
                spriteRenderer.color = animation.colorFrames[i].color;
            }
        }
    }

    /// <summary>
    /// Resets to sprite 0 and totals the clip's spriteFrames into animationTotalFrames; sprites
    /// still come from animation.spriteFrames. overallFrameCount starts at 0 rather than -1, which
    /// shortens the delay by one tick. A clip's movement prefab replaces any current instance under
    /// this transform, and a clip without one removes it.
    /// </summary>
    public void PlayAnimation(CharacterSpriteAnimation clip, bool forcePlay = false)
    {
        // A missing or empty clip is not played.
        if(clip == null || clip.spriteFrames.Length == 0)
        {
            return;
        }

        frameCount = -1;
        spriteCount = 0;
        animationTotalFrames = 0;
        overallFrameCount = 0;
        CheckCurrentTotalFrames();

        for(int i = 0; i < clip.spriteFrames.Length; i++)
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

[System.Serializable]
public class AdvancedSpriteSequenceAnimation
{
    public bool startInRandomFrame;
    public int delayFrames;
    public SpriteFrames[] spriteFrames;
    public EffectFrames[] effects;
    public SFXFrames[] sfxs;
    public SpriteColorFrames[] colorFrames;
}
