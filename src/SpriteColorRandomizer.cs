/*
 * Blends a sprite's color continuously toward random opaque colors, picking a new target every
 * changeColorTime seconds.
 */
using UnityEngine;

public class SpriteColorRandomizer : MonoBehaviour {

    SpriteRenderer spriteRenderer;
    public float changeColorTime;

    float timeCounter = 0;
    Color prevColor;
    Color newColor;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        if (spriteRenderer != null)
        {
            timeCounter += Time.deltaTime;

            if (timeCounter >= changeColorTime)
            {
                // The old target becomes the new start, so the color changes without a jump;
                // resetting the timer drops any overshoot.
                prevColor = newColor;
                float r = Random.Range(0f, 1f);
                float g = Random.Range(0f, 1f);
                float b = Random.Range(0f, 1f);
                newColor = new Color(r, g, b, 1f);
                timeCounter = 0;
            }

            // Example: changeColorTime 2 and timeCounter 1 give rat 0.5, halfway between the two
            // colors.
            float rat = timeCounter / changeColorTime;
            spriteRenderer.color = Color.Lerp(prevColor, newColor, rat);
        }
	}
}
