/*
 * On Start, replaces a UI Text's contents with the TextDatabase entry for a key, using the Text on
 * this object when none is assigned.
 */
using UnityEngine;

public class UITextAssign : MonoBehaviour
{
    public UnityEngine.UI.Text textComponent;
    public string textToAssign;

    // Start is called before the first frame update
    void Start()
    {
        if (textComponent == null)
        {
            textComponent = GetComponent<UnityEngine.UI.Text>();
        }
        // A blank textToAssign makes the text already in the component serve as the key.
        if(string.IsNullOrWhiteSpace(textToAssign))
        {
            textComponent.text = TextDatabase.GetText(textComponent.text);
        }
        else
        {
            textComponent.text = TextDatabase.GetText(textToAssign);
        }
        
    }

}
