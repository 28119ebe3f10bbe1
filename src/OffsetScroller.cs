/*
 * Scrolls the main texture offset of the renderer's shared material over time, and restores the
 * offset saved in Start when disabled. Because the material is shared, every renderer using it
 * scrolls too.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour
{
    public float scrollSpeedX;
    public float scrollSpeedY;
    Vector2 savedOffset;
    // Use this for initialization
    void Start()
    {
        savedOffset = GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.Repeat wraps into [0, 1). With speed 0.3 at Time.time 5, the product is 1.5, which
        // wraps to 0.5. Using Time.time makes the offset independent of when scrolling began.
        float x = Mathf.Repeat(Time.time * scrollSpeedX, 1);
        float y = Mathf.Repeat(Time.time * scrollSpeedY, 1);
        Vector2 offset = new Vector2(x, y);

        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
    }

    void OnDisable()
    {
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
    }
}
