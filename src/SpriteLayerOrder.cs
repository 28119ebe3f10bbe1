using UnityEngine;

/// <summary>
/// Sprite counterpart of ParticleLayerOrder: keeps a character's sprite sorted by the lane it
/// stands in, raised or lowered by sortingLayer (an attacking character is drawn over its lane, a
/// grabbed one under it).
/// </summary>
public class SpriteLayerOrder : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Added to the lane's sorting order; 0 draws the sprite at its lane's own order.
    /// </summary>
    public int sortingLayer;

    void Start()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Recomputed every frame, so the order follows the character as it changes lanes. Without
    /// LevelLaneCoords in the scene (the camp, the overworld) the order is left alone.
    /// </summary>
    void Update()
    {
        if (spriteRenderer == null || LevelLaneCoords.instance == null)
        {
            return;
        }
        spriteRenderer.sortingOrder = LevelLaneCoords.instance.UpdateSpriteOrder(LevelLaneCoords.instance.CheckWhatLane(transform.position.z)) + sortingLayer;
    }

    public void SetSortingLayer(int layer)
    {
        sortingLayer = layer;
    }
}
