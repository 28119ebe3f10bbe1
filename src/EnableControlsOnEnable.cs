/*
 * Turns the referenced PlayerInput component on whenever this object is enabled.
 */
using UnityEngine;

public class EnableControlsOnEnable : MonoBehaviour
{
    public PlayerInput controls;

    void OnEnable()
    {
        controls.enabled = true;
    }
}
