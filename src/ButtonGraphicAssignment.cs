/*
 * Shows the controller sprite or keyboard prompt for one button on this object's Image. SetImage
 * tries the controller sprite first and falls back to the keyboard prefab when none comes back.
 * Registering with ButtonGraphicDatabase lets device switches update it later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonGraphicAssignment : MonoBehaviour
{
	private void Awake()
	{
		this.image = base.GetComponent<Image>();
		// Needs ButtonGraphicDatabase.instance to be set already. With ignoreReassign the image is
		// refreshed only when the object is enabled.
		if (!this.ignoreReassign)
		{
			ButtonGraphicDatabase.instance.AddAssignmentGraphic(this);
		}
	}

	private void OnEnable()
	{
		if (this.image == null)
		{
			this.image = base.GetComponent<Image>();
		}
		this.SetImage();
	}

	public void SetImage()
	{
		this.ReassignImage(ButtonGraphicDatabase.instance.GetButton(this.button));
		// GetButton returns null for keyboard or mouse input and for none or all, so a null sprite
		// here means the keyboard path applies.
		if (this.image.sprite == null)
		{
			this.ReassignKeyboardImage();
		}
	}

	public void ReassignImage(Sprite newImage)
	{
		// The first child is treated as a keyboard prefab from an earlier call and destroyed, so
		// prompts do not stack.
		if (this.image.gameObject.transform.childCount > 0)
		{
			global::UnityEngine.Object.Destroy(this.image.gameObject.transform.GetChild(0).gameObject);
		}
		this.image.sprite = newImage;
	}

	public void ReassignKeyboardImage()
	{
		if (this.image.gameObject.transform.childCount > 0)
		{
			global::UnityEngine.Object.Destroy(this.image.gameObject.transform.GetChild(0).gameObject);
		}
		if (ButtonGraphicDatabase.instance.keyboardAvailable)
		{
			// The clear sprite sits beneath the prefab copy. The copy is sized to this image,
			// centred, and set to unit scale.
			this.image.sprite = ButtonGraphicDatabase.instance.clearSprite;
			if (ButtonGraphicDatabase.instance.GetKeyboard(this.button) != null)
			{
				RectTransform rectTransform = global::UnityEngine.Object.Instantiate<RectTransform>(ButtonGraphicDatabase.instance.GetKeyboard(this.button));
				rectTransform.sizeDelta = this.image.rectTransform.sizeDelta;
				rectTransform.SetParent(this.image.rectTransform);
				rectTransform.transform.localPosition = Vector3.zero;
				rectTransform.anchoredPosition = Vector3.zero;
				rectTransform.localScale = Vector3.one;
			}
		}
	}

	private Image image;

	public ControllerButtons button;

	public bool ignoreReassign;
}
