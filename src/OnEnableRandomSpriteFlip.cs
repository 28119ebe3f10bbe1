/*
 * On enable, sets flipX with roughly even odds. It never clears flipX, so once flipped it stays
 * flipped.
 */
using UnityEngine;

public class OnEnableRandomSpriteFlip : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    void OnEnable()
    {
        if (Random.Range(0f, 1f) > .5f)
        {
            spriteRenderer.flipX = true;
        }
    }
}
