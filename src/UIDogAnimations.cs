/*
 * Holds idle and selected sprite frames with a frame rate; the getters return the arrays
 * themselves.
 */
using UnityEngine;

public class UIDogAnimations : MonoBehaviour
{
    public int framesPerSprite;
    public Sprite[] idle;
    public Sprite[] selected;

    public Sprite[] GetIdleAnimation()
    {
        return idle;
    }

    public Sprite[] GetSelectedAnimation()
    {
        return selected;
    }
}
