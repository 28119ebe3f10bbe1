/*
 * Each time the object is enabled, sets every listed renderer's material colour to colorToChange.
 * Reading .material gives each renderer its own material instance.
 */
using UnityEngine;

public class SpotlightColorChangeOnEnable : MonoBehaviour
{
    public MeshRenderer[] renderers;
    public Color colorToChange;

    private void OnEnable()
    {
        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = colorToChange;
        }
    }
}
