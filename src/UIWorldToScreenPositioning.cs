/*
 * Places a UI element over a world point by going through the main camera's viewport into
 * canvas-centred coordinates, and stores the point.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorldToScreenPositioning : MonoBehaviour
{
    public RectTransform rectTransform;
    public RectTransform canvasRectTransform;

    public Vector3 worldPos { get; set; }

    Vector2 pos;

    public void SetWorldPosition(Vector3 worldPos)
    {
        pos = Camera.main.WorldToViewportPoint(worldPos);
        // For example, viewport x 0.75 on a 1920-wide canvas gives 1440 - 960 = 480.
        Vector2 ret = new Vector2(
            pos.x * canvasRectTransform.sizeDelta.x - canvasRectTransform.sizeDelta.x * 0.5f, 
            pos.y * canvasRectTransform.sizeDelta.y - canvasRectTransform.sizeDelta.y * 0.5f);
        rectTransform.anchoredPosition = ret;
        this.worldPos = worldPos;
    }
}
