/*
 * An options menu that saves video and audio settings through the UIOptionsMenuHandler on the same
 * GameObject; Apply saves and stays open, Accept saves and hides, and Cancel hides without saving.
 */
using UnityEngine;

public class UIOptionsMenu : UnityEngine.UI.Extensions.SimpleMenu<UIOptionsMenu>
{
    
    private UIOptionsMenuHandler uiomh;

    // Start is called before the first frame update
    void Start()
    {
        uiomh = GetComponent<UIOptionsMenuHandler>();
    }

    public void OnApplyButtonPressed()
    {
        uiomh.SaveVideoSettings();
        uiomh.SaveAudioSettings();
    }

    public void OnAcceptButtonPressed()
    {
        uiomh.SaveVideoSettings();
        uiomh.SaveAudioSettings();
        Hide();
    }

    public void OnCancelButtonPressed() 
    {
        Hide();
    }
}
