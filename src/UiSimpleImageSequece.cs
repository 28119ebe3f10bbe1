/*
 * Cycles a UI Image through a sprite array by counting Update calls rather than seconds. After a
 * start delay, every framesPerSprite updates show the next sprite; at the end the sequence wraps
 * when loop is set or holds the last sprite. SetSequence swaps the array at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
public class UiSimpleImageSequece : MonoBehaviour
{

    Image renderer;
    public bool setFirstFrame = true;
    public float startDelayFrames;
    public float framesPerSprite;
    public bool loop;

    //sprites to change to
    public Sprite[] sprites;

    int currentFrame;
    int startFrameCounter;
    int frameCounter;
    bool start;
    float frameTimeCounter;


    void Awake()
    {
        renderer = GetComponent<Image>();
    }
    void OnEnable()
    {
        currentFrame = 0;
        startFrameCounter = 0;
        if (setFirstFrame && sprites != null && sprites.Length > 0)
        {
            renderer.sprite = sprites[0];
        }
        start = false;
    }

    public void SetSequence(Sprite[] sequence, bool overwrite = true)
    {
        if (overwrite)
        {
            sprites = sequence;
        }
        else
        {
            // Without overwrite, a sequence is only taken when the current array is empty.
            if (sprites.Length == 0)
            {
                sprites = sequence;
            }
        }
    }
    public void SetSequence(Sprite[] sequence, int framesPerImage, bool loop, bool overwrite = true)
    {
        if (overwrite)
        {
            sprites = sequence;
            framesPerSprite = framesPerImage;
            this.loop = loop;
            // Shows the first sprite at once, so sequence must hold at least one sprite.
            renderer.sprite = sprites[0];
        }
        else
        {
            if (sprites.Length == 0)
            {
                sprites = sequence;
                framesPerSprite = framesPerImage;
                this.loop = loop;
                renderer.sprite = sprites[0];
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        frameTimeCounter = 0;
        if (!start)
        {
            startFrameCounter++;
            // With startDelayFrames 2, the sequence starts on the third Update, which already
            // counts its first frame.
            if (startFrameCounter > startDelayFrames)
            {
                start = true;
            }
        }
        if (start)
        {
            frameCounter++;
            // With framesPerSprite 3, the sprite changes on every third Update once the sequence
            // has started.
            if (frameCounter >= framesPerSprite)
            {
                frameCounter = 0;
                currentFrame++;
                if (sprites == null)
                {
                    return;
                }
                else if (currentFrame >= sprites.Length)
                {
                    // Without loop, currentFrame keeps rising past the end and the last sprite
                    // stays shown.
                    if (loop)
                    {
                        currentFrame = 0;
                        renderer.sprite = sprites[currentFrame];
                    }
                }
                else
                {
                    renderer.sprite = sprites[currentFrame];
                }
            }
        }
    }
}
