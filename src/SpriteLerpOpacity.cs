/*
 * Keeps this sprite's alpha at its starting alpha times spriteToFollow's alpha, and acts only when
 * the followed alpha changes: a base of 0.5 and a followed 0.4 give 0.2. When the followed alpha
 * reaches exactly 0, the object is switched off instead; Update then stops, so something else must
 * re-enable it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteLerpOpacity : MonoBehaviour
{
	public SpriteRenderer spriteToFollow;

	private SpriteRenderer mySpriteRenderer;

	private float originalOpacity = 1f;

	private float otherSpriteOpacity = 1f;

	private void Awake()
	{
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		originalOpacity = mySpriteRenderer.color.a;
		otherSpriteOpacity = spriteToFollow.color.a;
	}

	private void Update()
	{
		if (otherSpriteOpacity != spriteToFollow.color.a)
		{
			otherSpriteOpacity = spriteToFollow.color.a;
			if(otherSpriteOpacity == 0)
            {
				gameObject.SetActive(false);
            }
			else
            {
				mySpriteRenderer.color = new Color(mySpriteRenderer.color.r, mySpriteRenderer.color.g, mySpriteRenderer.color.b, originalOpacity * otherSpriteOpacity);
			}
		}
	}
}
