/*
 * Copies another Text's string into this object's Text each time it is enabled, and every frame as
 * well when activeCopy is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextCopy : MonoBehaviour
{
    public Text textToCopy;
    [Tooltip("Check if text can change in game")]
    public bool activeCopy;
    Text text;

    void OnEnable()
    {
        text = GetComponent<Text>();
        text.text = textToCopy.text;
    }

    //Update only when active copy on
    void Update()
    {
        if (activeCopy)
        {
            text.text = textToCopy.text;
        }
    }
}
