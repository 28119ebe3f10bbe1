using UnityEngine;
using UnityEngine.UI;
//ticker repeating component
public class UITextRepeat : MonoBehaviour
{

	Text textbox;
	string textToRepeat;

	public float timePerCharacter;

	float timeCounter;

	int index;
	// Use this for initialization
	void Start()
	{
		textbox = GetComponent<Text>();
		textToRepeat = textbox.text;
		// Starting at Length - 1 makes the first tick show the full text before wrapping to empty.
		index = textToRepeat.Length - 1;
	}

	// Update is called once per frame
	void Update()
	{
		timeCounter += Time.deltaTime;
		if (timeCounter >= timePerCharacter)
		{
			timeCounter = 0;
			index++;
			// Index runs 0 through Length inclusive, so the cycle includes both an empty string
			// and the whole text.
			if (index > textToRepeat.Length)
			{
				index = 0;
			}
			textbox.text = textToRepeat.Substring(0, index);
		}
	}
}
