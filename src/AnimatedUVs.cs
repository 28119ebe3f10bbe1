/*
 * Scrolls a renderer's main texture offset along direction at scrollSpeed, computed each frame
 * from elapsed game time.
 */
using UnityEngine;

public class AnimatedUVs : MonoBehaviour
{
    public Renderer quadRenderer;
    public float scrollSpeed = 0.5f;
    public Vector2 direction;
    void Update()
    {
        Vector2 offset = new Vector2(direction.x * Time.time * scrollSpeed, direction.y * Time.time * scrollSpeed);
        quadRenderer.material.mainTextureOffset = offset;
    }
}
