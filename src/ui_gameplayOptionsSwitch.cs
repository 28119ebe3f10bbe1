/*
 * An on/off switch for one gameplay setting in the options menu. On enable it reads the stored
 * value from OptionsController and updates only its visuals. A submit press while selected, or a
 * call to SetOption, sets the visuals and the active flag. The new value is then written back
 * through the OptionsController setter that the option field selects. Cancel hands focus back to
 * the options tabs, and ui_graphicsOptions reads active each frame from its fullscreen switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_gameplayOptionsSwitch : MonoBehaviour
{
    /// <summary>
    /// Chooses which stored value OnEnable reads and which OptionsController setter receives
    /// changes.
    /// </summary>
    public gameplayOptions option;
    /// <summary>
    /// The displayed state; every setter copies this into OptionsController.
    /// </summary>
    public bool active;
    public bool selected;
    public GameObject optionOn;
    public GameObject optionOff;
    public Image img_bg;
    public GameObject img_Border;
    private float hor;

    [FMODUnity.EventRef]
    public string sfx_optionOn;
    [FMODUnity.EventRef]
    public string sfx_optionOff;
    private void OnEnable()
    {
        // Reading goes through SetOptionUnchaged, so opening the menu plays no sound and saves
        // nothing. Speed mode keeps whatever state it already had.
        switch(option)
        {
            case gameplayOptions.option_showGrid:
                SetOptionUnchaged(OptionsController.instance.GetShowGrid());
                break;
            case gameplayOptions.option_showLanes:
                SetOptionUnchaged(OptionsController.instance.GetShowLanes());
                break;
            case gameplayOptions.option_highlightPosition:
                SetOptionUnchaged(OptionsController.instance.GetShowHiglight());
                break;
            case gameplayOptions.option_damageNumbers:
                SetOptionUnchaged(OptionsController.instance.GetShowDamageNumbers());
                break;
            case gameplayOptions.option_skipTutorials:
                SetOptionUnchaged(OptionsController.instance.GetSkipTutorials());
                break;
            case gameplayOptions.option_skipSeenCutscenes:
                SetOptionUnchaged(OptionsController.instance.GetSkipSeenCutscenes());
                break;
            case gameplayOptions.option_vibrate:
                SetOptionUnchaged(OptionsController.instance.GetHapticFeedback());
                break;
            case gameplayOptions.option_speedMode:
                break;
        }
    }

    void Update()
    {
        if(selected)
        {
            // Submit flips the switch; cancel deselects it and returns focus to the selected tab.
            if(InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit"))
            {
                SetOption();
            }
            if(InputBuffer.instance.rewiredInput.GetButtonDown("UICancel"))
            {
                OnDeselect();
                ui_mainOptionsPanel.instance.SetSelectedOption();
            }
        }
    }

    /// <summary>
    /// Sets the given state without a sound, then writes it back; ui_graphicsOptions calls this
    /// with the current fullscreen value.
    /// </summary>
    public void SetOption(bool opt)
    {
        if(opt == false)
        {
            optionOn.SetActive(false);
            optionOff.SetActive(true);
            active = false;
        } else
        {
            optionOn.SetActive(true);
            optionOff.SetActive(false);
            active = true;
        }
        // The dispatch runs after active is updated, so each setter reads the new state.
        switch (option)
        {
            case gameplayOptions.option_showGrid:
                SetGridOption();
                break;
            case gameplayOptions.option_showLanes:
                SetLanesOption();
                break;
            case gameplayOptions.option_speedMode:
                SetSpeedModeOption();
                break;
            case gameplayOptions.option_damageNumbers:
                SetDamageNumbersOption();
                break;
            case gameplayOptions.option_skipTutorials:
                SetSkipTutorialsOption();
                break;
            case gameplayOptions.option_vibrate:
                SetVibrateOption();
                break;
            case gameplayOptions.option_skipSeenCutscenes:
                SetSkipSeenCutscenesOption();
                break;
            case gameplayOptions.option_highlightPosition:
                break;
        }
    }

    /// <summary>
    /// Visuals and active only; nothing is written back or played.
    /// </summary>
    private void SetOptionUnchaged(bool setting)
    {
        if (setting == false)
        {
            optionOn.SetActive(false);
            optionOff.SetActive(true);
            active = false;
        }
        else
        {
            optionOn.SetActive(true);
            optionOff.SetActive(false);
            active = true;
        }
    }

    /// <summary>
    /// Flips the current state and plays the sound matching the new state: the off sound when
    /// turning off, the on sound when turning on.
    /// </summary>
    public void SetOption()
    {
        if (active == true)
        {
            optionOn.SetActive(false);
            optionOff.SetActive(true);
            active = false;
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_optionOff);
        }
        else
        {
            optionOn.SetActive(true);
            optionOff.SetActive(false);
            active = true;
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_optionOn);
        }
        // As in the other overload, the write-back must follow the change to active.
        switch (option)
        {
            case gameplayOptions.option_showGrid:
                SetGridOption();
                break;
            case gameplayOptions.option_showLanes:
                SetLanesOption();
                break;
            case gameplayOptions.option_highlightPosition:
                SetHighlightOption();
                break;
            case gameplayOptions.option_damageNumbers:
                SetDamageNumbersOption();
                break;
            case gameplayOptions.option_skipTutorials:
                SetSkipTutorialsOption();
                break;
            case gameplayOptions.option_speedMode:
                SetSpeedModeOption();
                break;
            case gameplayOptions.option_vibrate:
                SetVibrateOption();
                break;
            case gameplayOptions.option_skipSeenCutscenes:
                SetSkipSeenCutscenesOption();
                break;
        }
    }

    /// <summary>
    /// Each of these setters mirrors active into the matching OptionsController value.
    /// </summary>
    private void SetGridOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetShowGrid(true);
        }
        else
        {
            OptionsController.instance.SetShowGrid(false);
        }
    }

    private void SetLanesOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetShowLanes(true);
        }
        else
        {
            OptionsController.instance.SetShowLanes(false);
        }
    }

    private void SetHighlightOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetHighlightLocation(true);
        }
        else
        {
            OptionsController.instance.SetHighlightLocation(false);
        }
    }

    private void SetDamageNumbersOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetShowDamageNumbers(true);
        }
        else
        {
            OptionsController.instance.SetShowDamageNumbers(false);
        }
    }

    private void SetSkipTutorialsOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetSkipTutorials(true);
        }
        else
        {
            OptionsController.instance.SetSkipTutorials(false);
        }
    }

    private void SetSkipSeenCutscenesOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetSkipSeenCutscenes(true);
        }
        else
        {
            OptionsController.instance.SetSkipSeenCutscenes(false);
        }
    }

    private void SetSpeedModeOption()
    {
    }

    /// <summary>
    /// Turning vibration on also triggers a rumble at once as feedback; turning it off does not.
    /// </summary>
    private void SetVibrateOption()
    {
        if (active == true)
        {
            OptionsController.instance.SetHapticFeedback(true);
            InputBuffer.instance.Vibrate(0.3f, 0.2f);
        }
        else
        {
            OptionsController.instance.SetHapticFeedback(false);
        }
    }

    /// <summary>
    /// Showing the border and playing the select sound marks this switch as the one Update reacts
    /// to.
    /// </summary>
    public void OnSelect()
    {
        selected = true;

        img_Border.SetActive(true);

        ui_options.instance.PlaySelectedSound();
    }

    /// <summary>
    /// Clearing selected stops Update from reacting to submit and cancel.
    /// </summary>
    public void OnDeselect()
    {
        selected = false;
        img_Border.SetActive(false);
    }
}
