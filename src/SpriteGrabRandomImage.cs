/*
 * Shows a random sprite from images on each enable; integer Random.Range excludes images.Length,
 * so the index stays valid.
 */
using UnityEngine;

public class SpriteGrabRandomImage : MonoBehaviour {

    SpriteRenderer spriteRenderer;
    public Sprite[] images;

	// Use this for initialization
	void Awake () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	void OnEnable () {
        spriteRenderer.sprite = images[Random.Range(0, images.Length)];
	}
}
