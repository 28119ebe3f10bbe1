/*
 * Exposes the live instance as a static only while it is enabled.
 */
using UnityEngine;

public class EventPrimer : MonoBehaviour
{
    public static EventPrimer instance;

    void Awake()
    {
        instance = this;
    }

    void OnDisable()
    {
        instance = null;
    }
}
