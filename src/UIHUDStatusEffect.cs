/*
 * Sets the foreground image's fill amount, from 0 (empty) to 1 (full).
 */
using UnityEngine;
using UnityEngine.UI;
public class UIHUDStatusEffect : MonoBehaviour {
	public Image img_fg;
	
	public void SetFill(float fill) {
		img_fg.fillAmount = fill;
	}
}
