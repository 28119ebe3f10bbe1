/*
 * Flip-book animation for a SpriteRenderer driven by physics ticks. FixedUpdate counts ticks and
 * moves to the next entry of sprites every framesPerSprite ticks, then either wraps to the start
 * or holds the last sprite. OnEnable restarts from the first sprite, optionally at a random frame
 * and tick offset, so reactivating the object replays the sequence.
 */
using UnityEngine;

public class SimpleSpriteSequence : MonoBehaviour {

    private SpriteRenderer spriteRenderer;
    public float framesPerSprite;
    public bool startInRandomFrame;
    public bool loop;
    public Sprite[] sprites;
    private int currentFrame;
    private int frameCounter;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (startInRandomFrame)
        {
            currentFrame = Random.Range(0, sprites.Length);
            frameCounter = Random.Range(0, frameCounter);
        }
    }

    void OnEnable()
    {
        currentFrame = 0;
        frameCounter = 0;

        if (spriteRenderer == null)
            spriteRenderer = GetComponent<SpriteRenderer>();

        if (sprites.Length > 0)
        {
            spriteRenderer.sprite = sprites[0];
        }

        if (startInRandomFrame)
        {
            currentFrame = Random.Range(0, sprites.Length);
            frameCounter = Random.Range(0, (int)framesPerSprite);
        }
    }
	
	void FixedUpdate () {
        frameCounter++;

        // The counter is incremented before this test, so with framesPerSprite 3 the sprite
        // changes on the third tick after a reset; 2.5 behaves the same.
        if (frameCounter >= framesPerSprite)
        {
            frameCounter = 0;
            currentFrame++;

            // Without loop, currentFrame keeps climbing past the end and the last sprite simply
            // stays shown.
            if (currentFrame >= sprites.Length)
            {
                if (loop)
                {
                    currentFrame = 0;
                    spriteRenderer.sprite = sprites[currentFrame];
                }
            }
            else
                spriteRenderer.sprite = sprites[currentFrame];
        }
	}
}
