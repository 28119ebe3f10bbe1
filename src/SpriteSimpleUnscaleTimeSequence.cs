/*
 * Flip-book sprite animation timed in real seconds. A coroutine ticks at most 60 times per real
 * second regardless of Time.timeScale and moves to the next sprite every framesPerSprite ticks. It
 * idles while GeneralGameController reports a pause. OnEnable restarts from the first sprite, and
 * OnDisable stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteSimpleUnscaleTimeSequence : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public float framesPerSprite;
    public bool loop;
    public Sprite[] sprites;
    private int currentFrame;
    private int frameCounter;
    private Coroutine sequenceRoutine;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        currentFrame = 0;
        spriteRenderer.sprite = sprites[0];
        sequenceRoutine = StartCoroutine(UnscaledFixedUpdate());
    }

    void OnDisable()
    {
        // Disabling only the component leaves its coroutines running, so without this stop a
        // re-enable would run two loops at double speed.
        if (sequenceRoutine != null)
            StopCoroutine(sequenceRoutine);
        sequenceRoutine = null;
    }

    IEnumerator UnscaledFixedUpdate()
    {
        while (true)
        {
            if (GeneralGameController.instance != null)
                while (GeneralGameController.instance.pause)
                    yield return new WaitForSecondsRealtime(0.01666666666666666666666666666667f);

            frameCounter++;

            if (frameCounter >= framesPerSprite)
            {
                frameCounter = 0;
                currentFrame++;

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

            // WaitForSecondsRealtime is checked once per frame, so each tick lasts at least a
            // sixtieth of a second; with framesPerSprite 4 that is at most about 15 sprites per
            // second.
            yield return new WaitForSecondsRealtime(0.01666666666666666666666666666667f);
        }
    }
}
