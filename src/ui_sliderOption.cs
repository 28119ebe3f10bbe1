/*
 * Binds one slider row to the setting named by option: music volume, sound effect volume or the
 * player's slowdownScale. While selected, the horizontal axis changes the value by 0.01 times the
 * axis each frame, clamped to 0–1; Cancel deselects the row and hands focus back to the main
 * options panel. manualChange separates two paths. Code-driven changes go through SetValueDisplay
 * into the slider and the setting, while SetValue copies from the slider only when manualChange is
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_sliderOption : MonoBehaviour
{
    public bool selected;
    public sliderOption option;
    public Slider slider;
    public Image img_bg;
    public Text txt_value;
    public GameObject tabBoeder;
    float value;
    float valueChange = 0.01f;
    float hor;
    bool manualChange;

    private void OnEnable() {
        LoadValue();
        // Forces SetValueDisplay to push the loaded value into the slider and the setting.
        manualChange = true;
        SetValueDisplay();
    }

    void Update()
    {

        if(selected)
        {
            hor = InputBuffer.instance.rewiredInput.GetAxis("Horizontal");

            // Dead zone of 0.1. SubtractValue gets -hor, so its multiplier stays positive; a hor
            // of -0.6 subtracts 0.006.
            if(hor < -0.1f)
            {
                SubtractValue(-hor);
            }
            else if(hor > 0.1f)
            {
                AddValue(hor);
            }

            if(InputBuffer.instance.rewiredInput.GetButtonDown("Cancel"))
            {
                OnDeselect();
                ui_mainOptionsPanel.instance.SetSelectedOption();
            }
        }
    }

    void LoadValue()
    {
        switch(option)
        {
            case sliderOption.backGroundMusic:
                value = OptionsController.instance.GetMusicVolume();
                break;
            case sliderOption.soundEffects:
                value = OptionsController.instance.GetSFXVolume();
                break;
            case sliderOption.slowdown:
                try{
                    // When no Player exists or the lookup throws, value keeps its previous
                    // content.
                    if(Player.instance != null)
                    {
                        value = Player.instance.GetComponent<CharacterGameModeController>().slowdownScale;
                    }
                }catch(System.Exception e)
                {
                    
                }
                break;
        }
    }

    public void AddValue(float multiplier = 1)
    {
        value += valueChange * multiplier;
        value = value > 1 ? 1: value;
        manualChange = true;
        SetValueDisplay();
    }

    public void SubtractValue(float multiplier = 1)
    {
        value -= valueChange * multiplier;
        value = value < 0 ? 0 : value;
        manualChange = true;
        SetValueDisplay();
    }

    public void SetValue()
    {
        // Does nothing during SetValueDisplay's own slider update, because manualChange is still
        // true then.
        if(!manualChange)
        {
            value = slider.value;
            // N0 shows a whole percentage: a value of 0.456 displays as 46.
            txt_value.text = (value * 100).ToString("N0");
            SetOptionValue();
        }
    }

    void SetValueDisplay()
    {
        if(manualChange)
        {
            slider.value = value;
            txt_value.text = (value * 100).ToString("N0");
            SetOptionValue();
        }
        // Always cleared, so the next slider-driven SetValue goes through.
        manualChange = false;
    }

    void SetOptionValue()
    {
        switch(option)
        {
            case sliderOption.backGroundMusic:
                OptionsController.instance.SetMusicVolume(value);
                break;
            case sliderOption.soundEffects:
                OptionsController.instance.SetSFXVolume(value);
                break;
            case sliderOption.slowdown:
                try{
                    if(Player.instance != null)
                    {
                        Player.instance.GetComponent<CharacterGameModeController>().slowdownScale = value;
                    }
                }catch(System.Exception e)
                {
                }
                break;
        }
    }

    public void OnSelect()
    {
        selected = true;
        tabBoeder.SetActive(true);
    }

    public void OnDeselect()
    {
        selected = false;
        tabBoeder.SetActive(false);
    }
}
