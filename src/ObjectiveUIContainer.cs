/*
 * Holds the UI parts of one objective entry: a title object, description text, and a checkbox
 * image whose sprite shows the objective's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveUIContainer : MonoBehaviour
{
	public string id { get; set; }

	[Header("Sprites")]
	public GameObject objectiveTitle;

	public Sprite checkboxAvailable;
	public Sprite checkboxSuccess;
	public Sprite checkboxFailed;

	[Header("UI")]
	public Image checkbox;

	public Text description;
	public bool completed { get; set; }

	public void ShowObjectiveTitle()
	{
		objectiveTitle.SetActive(true);
	}

	public void SetDescription(string desc)
	{
		description.text = desc;

		// The checkbox is reset to the available sprite only when one is assigned; otherwise the
		// previous sprite stays.
		if (checkboxAvailable != null)
		{
			checkbox.sprite = checkboxAvailable;
		}
	}

	public void Complete()
	{
		completed = true;
		checkbox.sprite = checkboxSuccess;
		// Also activates the checkbox object, so it shows even if it was inactive.
		checkbox.gameObject.SetActive(true);
	}
}
