/*
 * Plays a frame-timed sprite sequence on a UI Image. It steps one animation frame each time
 * unscaled time builds up past Time.fixedDeltaTime, so playback ignores timeScale. Each step
 * raises frameCount (the position within the current loop pass) and overallFrameCount (ticks since
 * start), fires sounds and color changes keyed to frameCount, and then lets FindSpriteFrame decide
 * whether to move to the next sprite. That decision compares frameCount against a running frame
 * sum, which CheckCurrentTotalFrames rebuilds whenever spriteCount changes. OnEnable and
 * PlayAnimation restart the counters, and at the end the sequence loops, holds its last sprite or
 * deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAdvancedImageSequence : MonoBehaviour
{
    public Image imageUI;
    public bool loop;
    public int frameCount { get; set; }
    public int spriteCount { get; set; }
    public int overallFrameCount { get; set; }
    /// <summary>
    /// Cumulative frame count through the current sprite; the next sprite begins once frameCount
    /// goes past this value.
    /// </summary>
    private int totalFrameCount;
    private int animationTotalFrames;
    public bool deactivateOnEnd;
    private AttackMovement movementGameobject;
    public Sprite currentSprite { get; set; }
    public AdvancedImageSequenceAnimation animation;
    private float frameTimeCounter;

    private void Awake()
    {
        if (imageUI == null)
        {
            imageUI = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        // Counters start at -1 so that the first tick brings them to 0.
        frameCount = -1;
        overallFrameCount = -1;
        spriteCount = 0;
        CheckCurrentTotalFrames();

        // With no delay the first sprite is shown at once rather than waiting for the first tick.
        if (animation.delayFrames == 0)
        {
            imageUI.sprite = animation.spriteFrames[0].sprite;
            currentSprite = animation.spriteFrames[0].sprite;
        }
    }

    private void Update()
    {
        frameTimeCounter += Time.unscaledDeltaTime;
        if (frameTimeCounter >= Time.fixedDeltaTime)
        {
            // Reset to 0 rather than reduced, so any time beyond the step length is dropped.
            frameTimeCounter = 0;
            frameCount++;
            overallFrameCount++;
            CheckSFX();
            CheckColors();
            FindSpriteFrame();
            // The Image is only written when the sprite index points at a different sprite.
            if (currentSprite != animation.spriteFrames[spriteCount].sprite)
            {
                currentSprite = animation.spriteFrames[spriteCount].sprite;
                imageUI.sprite = currentSprite;
            }
        }
    }

    public void FindSpriteFrame()
    {
        // During the delay frameCount is pinned at 0, so sprite timing starts once
        // overallFrameCount first goes past delayFrames.
        if (overallFrameCount <= animation.delayFrames)
        {
            frameCount = 0;
            return;
        }

        // Example with frames {3, 2}: totalFrameCount is 3, so sprite 0 holds until frameCount
        // reaches 4. Then spriteCount becomes 1 and the sum becomes 5, and at frameCount 6 the end
        // of the sequence is reached.
        if (frameCount > totalFrameCount)
        {
            if (spriteCount >= (animation.spriteFrames.Length - 1))
            {
                if (loop)
                {
                    spriteCount = 0;
                    // Set to -1 so the next tick starts the new pass at frameCount 0, which also
                    // refires sounds and colors keyed to frame 0.
                    frameCount = -1;
                    CheckCurrentTotalFrames();
                }
                else
                {
                    if (deactivateOnEnd)
                    {
                        gameObject.SetActive(false);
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

    private void CheckCurrentTotalFrames()
    {
        // Sums the frames of sprites 0 through spriteCount inclusive; the break comes only after
        // the current entry has been added.
        totalFrameCount = 0;
        for (int i = 0; i < animation.spriteFrames.Length; i++)
        {
            totalFrameCount += animation.spriteFrames[i].frames;
            if (i >= spriteCount)
            {
                break;
            }
        }
    }

    public void GoToFrame(int frame)
    {
        // Only frameCount moves; spriteCount and the running sum stay as they are, so
        // FindSpriteFrame catches up by at most one sprite per tick.
        frameCount = frame;
    }

    public void CheckSFX()
    {
        for (int i = 0; i < animation.sfxs.Length; i++)
        {
            // Matches against frameCount, so each entry plays once per loop pass; when there is no
            // handler instance, the sound is skipped.
            if (frameCount == animation.sfxs[i].frame)
            {
                if (SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(animation.sfxs[i].sfx, transform.position);
                }
            }
        }
    }

    public void CheckColors()
    {
        for (int i = 0; i < animation.colorFrames.Length; i++)
        {
            // Entries are checked in order with no break, so when several share a frame the last
            // one sets the color.
            if (animation.colorFrames[i].changeInFrame == frameCount)
            {
                imageUI.color = animation.colorFrames[i].color;
            }
        }
    }

    public void PlayAnimation(CharacterSpriteAnimation clip, bool forcePlay = false)
    {
        // A missing or empty clip is not played.
        if (clip == null || clip.spriteFrames.Length == 0)
        {
            return;
        }

        frameCount = -1;
        spriteCount = 0;
        animationTotalFrames = 0;
        // Set to 0 rather than -1, so the delay window ends one tick sooner than it does after
        // OnEnable.
        overallFrameCount = 0;
        // The running sum is rebuilt from the animation field, while the loop below totals the
        // clip's own frames into animationTotalFrames.
        CheckCurrentTotalFrames();
        for (int i = 0; i < clip.spriteFrames.Length; i++)
        {
            animationTotalFrames += clip.spriteFrames[i].frames;
        }
        if (clip.movementGameobject != null)
        {
            if (movementGameobject != null)
            {
                // Any previous movement object is destroyed before the clip's one is instantiated
                // as a child, so the field holds at most one.
                Destroy(movementGameobject.gameObject);
            }
            movementGameobject = Instantiate(clip.movementGameobject, transform);
        }
        else
        {
            // A clip without a movement object also removes the current one.
            if (movementGameobject != null)
            {
                Destroy(movementGameobject.gameObject);
                movementGameobject = null;
            }
        }
    }
}

[System.Serializable]
public class AdvancedImageSequenceAnimation
{
    public bool startInRandomFrame;
    public int delayFrames;
    public SpriteFrames[] spriteFrames;
    public SFXFrames[] sfxs;
    public SpriteColorFrames[] colorFrames;
}
