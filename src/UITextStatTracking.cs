/*
 * Every frame writes either the treat count or the total star count into txt_text. Treats win if
 * both flags are set; with neither flag set the text is left alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextStatTracking : MonoBehaviour
{
    public Text txt_text;
    public bool trackTreats;
    public bool trackStars;

    // Update is called once per frame
    void Update()
    {
        if (trackTreats)
        {
            txt_text.text = GetTreats().ToString();
        }
        else if (trackStars)
        {
            txt_text.text = GetStars().ToString();
        }
    }

    int GetTreats()
    {
        // Shows 0 instead of calling into a missing save controller singleton.
        int retVal = 0;
        if (GameSaveDataController.instance != null)
        {
            retVal = GameSaveDataController.instance.GetTreats();
        }
        return retVal;
    }

    int GetStars()
    {
        int retVal = 0;
        if (GameSaveDataController.instance != null)
        {
            retVal = GameSaveDataController.instance.GetTotalStars();
        }
        return retVal;
    }
}
