/*
 * Every changeTime seconds, this swaps the UI Image's sprite for a random one from the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomizeUIImage : MonoBehaviour
{
	public float changeTime;
	public Sprite[] images;

	private float timeCounter;
	private Image UIImage;

	void Awake()
	{
		UIImage = GetComponent<Image>();
	}

	void Update()
	{
		timeCounter += Time.deltaTime;
		if(timeCounter >= changeTime)
		{
			// The counter resets to 0 rather than subtracting, so overshoot is dropped. The same
			// sprite may be picked twice in a row.
			timeCounter = 0;
			UIImage.sprite = images[Random.Range(0, images.Length)];
		}
	}
}
