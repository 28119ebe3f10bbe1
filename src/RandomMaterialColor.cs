/*
 * On enable, this gives the object's renderer a random material color, either random RGB or a
 * random hue.
 */
using UnityEngine;

public class RandomMaterialColor : MonoBehaviour
{
	public bool randomRGB = false;
	public bool randomHUE = false;
	Renderer rend;

	void OnEnable()
	{
		// Reading rend.material gives this renderer its own material instance, so other objects
		// sharing the material keep their color.
		rend = gameObject.GetComponent<Renderer>();
		if(randomRGB)
		{
			rend.material.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
		}
		// This runs after the RGB branch, so when both flags are set, the hue color wins.
		if(randomHUE)
		{
			rend.material.color = new HSBColor(Random.Range(0f, 1f), 1, 1).ToColor();
		}
	}
}
