/*
 * Holds an XLimits pair set in the inspector; its Start and LateUpdate bodies are empty, so it
 * acts only as data.
 */
using UnityEngine;

public class CameraLimit : MonoBehaviour
{
    public Vector2 XLimits;

    void Start()
    {

    }

    void LateUpdate()
    {

    }
}
