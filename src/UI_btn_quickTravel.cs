/*
 * A quick travel menu button that stores its destination index, world icon index and labels, and
 * passes selection and submission on to UI_quickTravelController. Hovering with the pointer
 * selects it, so both mouse and gamepad reach OnSelect, which updates the info panel, highlights
 * the icon and plays the selection sound when one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_btn_quickTravel : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler
{
	public int index;

	public Button me;

	public Text txt_location;

	public int iconIndex;

	public Text txt_starCount;

	[FMODUnity.EventRef]
	public string selectedSound;

	public void SetIndex(int index)
	{
		this.index = index;
	}

	public void SetText(string text)
	{
		txt_location.text = text;
	}

	public void SetIconIndex(int index)
	{
		iconIndex = index;
	}

	public void SetStarCount(int current, int max)
	{
		// Example: SetStarCount(3, 10) shows "3 / 10".
		txt_starCount.text = current.ToString() + " / " + max.ToString();
	}

	public void OnSelect(BaseEventData eventData)
	{
		UI_quickTravelController.instance.SetInfo(index);
		UI_quickTravelController.instance.HighlightWorldIcon(iconIndex);

		if (!string.IsNullOrEmpty(selectedSound))
		{
			SoundEffectsHandler.instance.FMODPlaySfx(selectedSound);
		}
	}

	public void OnDeselect(BaseEventData eventData)
	{
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		me.Select();
	}

	public void Submit()
	{
		UI_quickTravelController.instance.QuickTravel();
	}
}
