/*
 * Sets the assigned renderer's color to the given tint, and does nothing when no renderer is
 * assigned.
 */
using UnityEngine;

public class SpriteTinting : MonoBehaviour {
    public SpriteRenderer spriteRenderer;

    public void Tint(Color color)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = color;              
        }
    }
}
