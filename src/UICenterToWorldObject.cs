/*
 * Each frame, places this RectTransform at the main camera's screen projection of the target's
 * world position plus offset.
 */
using UnityEngine;

public class UICenterToWorldObject : MonoBehaviour
{
    public Transform posToCenter;
    public Vector3 offset;
    private void Update()
    {
        RectTransform rt = GetComponent<RectTransform>();
        rt.position = Camera.main.WorldToScreenPoint(posToCenter.position + offset);
    }
}
