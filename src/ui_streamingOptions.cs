/*
 * Shows the Mixer status from the PlayerPrefs key MixplayConnected on each enable. A stored 1
 * shows "Disconnect from"; any other stored value shows "SETUP". If the key is absent, neither the
 * text nor mixplayConnected changes. SetupMixerDisplay redraws the text from the flag, and
 * CancelDisconnect reopens the options menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_streamingOptions : MonoBehaviour
{
    [Header("Mixer")]
    public GameObject MixerPrefab;
    public GameObject MixerDialog;
    public Text txt_mixerStatus;
    bool mixplayConnected;

    void OnEnable()
    {
        if(PlayerPrefs.HasKey("MixplayConnected"))
        {
            if(PlayerPrefs.GetInt("MixplayConnected") == 1)
            {
                txt_mixerStatus.text = "Disconnect from";
                mixplayConnected = true;
            }
            else
            {
                txt_mixerStatus.text = "SETUP";
                mixplayConnected = false;
            }
        }
    }

    void SetupMixerDisplay()
    {
        if(mixplayConnected)
        {
            txt_mixerStatus.text = "Disconnect from";
        }
        else
        {
            txt_mixerStatus.text = "SETUP";
        }
    }

    void CancelDisconnect()
    {
        ui_options.instance.ShowOptionsMenu();
    }
}
