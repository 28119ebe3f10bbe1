/*
 * Makes the attached renderer both cast and receive shadows, set once at Start; it needs a
 * Renderer on the same object.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SpriteShadowActivation : MonoBehaviour
{
    private Renderer renderer;

    void Start()
    {
        renderer = GetComponent<Renderer>();
        renderer.shadowCastingMode = ShadowCastingMode.On;
        renderer.receiveShadows = true;
    }
}
