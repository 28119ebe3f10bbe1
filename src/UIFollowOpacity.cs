/*
 * Copies graphicToFollow's alpha onto this Graphic whenever the two differ, keeping this graphic's
 * own colour channels. Unlike the sprite version, the starting alpha is not used as a factor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFollowOpacity : MonoBehaviour
{
	public Graphic graphicToFollow;

	private Graphic myGraphic;

	private float originalOpacity = 1f;

	private float otherSpriteOpacity = 1f;

	private void Awake()
	{
		myGraphic = GetComponent<Graphic>();
		originalOpacity = myGraphic.color.a;
		otherSpriteOpacity = graphicToFollow.color.a;
	}

	private void Update()
	{
		if (graphicToFollow.color.a != myGraphic.color.a)
		{
			otherSpriteOpacity = graphicToFollow.color.a;
			myGraphic.color = new Color(myGraphic.color.r, myGraphic.color.g, myGraphic.color.b, otherSpriteOpacity);
		}
	}
}
