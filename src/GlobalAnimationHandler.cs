/*
 * Drives every registered AnimationHandler from one place: handlers add and remove themselves on
 * enable and disable, FixedUpdate advances frame counters and fires per-frame effects, sounds,
 * colors, enables and disables, and Update picks the sprite for the current frame and sets it on
 * the renderer.
 */
using System.Collections.Generic;
using UnityEngine;

//global handler for all characters in the game. Runs instead of using Update for each animator, which would end up stressing the CPU
public class GlobalAnimationHandler : MonoBehaviour
{
    public static GlobalAnimationHandler instance;

    public List<AnimationHandler> animationList;

    void Awake()
    {
        instance = this;
        animationList = new List<AnimationHandler>();
    }

    void FixedUpdate()
    {
        // A real-time pause stops frame counting too, unless the game is over or won, so
        // end-of-match animations keep advancing.
        if (GeneralGameController.instance.IsPaused()
            || GeneralGameController.instance.IsPseudoPaused()
            || (GeneralGameController.instance.IsRealTimePause() && GeneralGameController.instance.gameOver == false && GeneralGameController.instance.victory == false)
            )
            return;

        for (int i = 0; i < animationList.Count; i++)
        {
            // PlayAnimation resets frameCount to -1, so the first tick here makes it 0 and frame-0
            // events fire.
            animationList[i].frameCount++;
            animationList[i].overallFrameCount++;
            animationList[i].CheckEffects();
            animationList[i].CheckSFX();
            animationList[i].CheckColors();
            animationList[i].CheckEnables();
            animationList[i].CheckDisables();
        }
        //moved to update so that animations stop playing on-pause
    }

    void Update()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused())
            return;

        // Iterates backwards so removing a null or disabled handler doesn't skip the next one.
        for (int i = animationList.Count - 1; i >= 0; i--)
        {
            if(animationList[i] == null || animationList[i].enabled == false)
            {
                animationList.RemoveAt(i);
                continue;
            }

            animationList[i].FindSpriteFrame();
            if (animationList[i].currentSpriteAnimation.spriteFrames.Length != 0)
            {
                if (animationList[i].currentSprite != animationList[i].currentSpriteAnimation.spriteFrames[animationList[i].spriteCount].sprite)
                {
                    animationList[i].currentSprite = animationList[i].currentSpriteAnimation.spriteFrames[animationList[i].spriteCount].sprite;
                    animationList[i].spriteRenderer.sprite = animationList[i].currentSprite;
                    
                }
            }
        }

    }

    public void AddToList(AnimationHandler animationHandler)
    {
        animationList.Add(animationHandler);
    }

    public void RemoveFromList(AnimationHandler animationHandler)
    {
        animationList.Remove(animationHandler);
    }
}
