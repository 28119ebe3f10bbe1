using UnityEngine;
using UnityEngine.UI;

public class CutsceneDialogueBox : MonoBehaviour {
	public Text user;
	public Text message;
	public Image image;
	public GameObject removeAtInactive;

	public Color inactiveColor = Color.white;

	public void SetMessage(string user, string message) {
		this.user.text = user;
		this.message.text = message;
	}

	public void SetImage(string user, Sprite sprite) {
		this.user.text = user;
		image.sprite = sprite;
		image.SetNativeSize();
	}
	
	/// <summary>
	/// Dims the box for a speaker who is not talking. This recolours every Text and Image below it,
	/// including the box's own Image.
	/// </summary>
	public void SetInactive() {
		removeAtInactive.SetActive(false);
		// Elements in children that are already inactive are not found, so they keep their colour.
		Text[] textBoxes = GetComponentsInChildren<Text>();
		Image[] imageBoxes = GetComponentsInChildren<Image>();
		for (int i = 0; i < textBoxes.Length; i++) {
			textBoxes[i].color = inactiveColor;
		}
		for (int i = 0; i < imageBoxes.Length; i++) {
			imageBoxes[i].color = inactiveColor;
		}
	}
}
