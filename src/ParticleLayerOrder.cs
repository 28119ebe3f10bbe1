/*
 * Each frame sets the particle renderer's sortingOrder from the lane its z position falls in. This
 * gives particles the same per-lane order as laneSpriteOrder.
 */
using UnityEngine;

public class ParticleLayerOrder : MonoBehaviour
{
    public ParticleSystemRenderer renderer;

    void Start()
    {
        if (renderer == null)
        {
            renderer = GetComponent<ParticleSystemRenderer>();
        }
    }

    void Update()
    {
        MoveToSortingLayer();
    }

    public void MoveToSortingLayer()
    {
        renderer.sortingOrder = LevelLaneCoords.instance.UpdateSpriteOrder(LevelLaneCoords.instance.CheckWhatLane(transform.position.z));
    }
}
