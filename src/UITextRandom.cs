using UnityEngine;
using UnityEngine.UI;
// sets the displayed text at random from a list
public class UITextRandom : MonoBehaviour
{
	[TextArea]
	public string[] randomTexts;
	private Text txt_txt;
	private void Awake()
	{
		txt_txt = GetComponent<Text>();
	}

	void OnEnable()
	{
		if(randomTexts.Length > 0)
		{
			// Entries are keys passed through TextDatabase, not shown directly; an empty array
			// leaves the text unchanged.
			txt_txt.text = TextDatabase.GetText(randomTexts[Random.Range(0,randomTexts.Length)]);
		}
	}
}
