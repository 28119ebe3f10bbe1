/*
 * Holds the icon image and the name and amount text for display.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInGameItemInfo : MonoBehaviour {
	[Header("Assigned in editor")]
	public Image img_itemIcon;
	public Text txt_itemName;
	public Text txt_itemAmount;
}
