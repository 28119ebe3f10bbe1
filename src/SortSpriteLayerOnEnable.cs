/*
 * On enable, waits until the end of the frame, then sets the sprite's sorting order through
 * LevelLaneCoords, based on the grid row of this object's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SortSpriteLayerOnEnable : MonoBehaviour
{
    SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        StartCoroutine(SortLayerOrder());
    }

    IEnumerator SortLayerOrder()
    {
        yield return new WaitForEndOfFrame();
        // Objects without a SpriteRenderer are skipped.
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingOrder = LevelLaneCoords.instance.UpdateSpriteOrder((int)GridSystem.instance.CheckGridCoords(transform.position).y);
        }
    }
}
