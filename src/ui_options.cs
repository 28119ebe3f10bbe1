/*
 * Shows and hides the options menu. ShowOptionsMenu resets the background colour, scale and
 * counters. HideOptionsMenu is refused while a sub-panel has set inMenu; otherwise it saves the
 * options and sets exit. Update then fades the background and collapses the menu over exitTime in
 * unscaled time, deactivates it, and calls whichever of the pause or splash menu exists. Awake
 * loads the default options in the main-menu setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using FMOD;
using FMOD.Studio;

public class ui_options : MonoBehaviour
{
    public static ui_options instance;
    public GameObject optionsContainer;
    public Image img_bg;
    public GameObject container_menu;
    public Color img_bg_color;
    private float exitTimeCounter;
    private bool exit;
    public GameObject firstFocus;
    public bool mainMenuOptions;
    [HideInInspector] public bool tempHidden;
    public bool inMenu;
    public float exitTime = 0.1f;
    EaseTransition ease = EaseTransition.SineEaseIn;
    [EventRef]
    public string sfx_selectTab;
    /// <summary>
    /// Starts at -1 and is reset there on every opening, so the first PlaySelectedSound after
    /// opening is silent and later ones play sfx_selectTab.
    /// </summary>
    int sfxSelectedCounter = -1;

    void Awake()
    {
        instance = this;

        if(mainMenuOptions)
        {
            if(OptionsController.instance != null)
            {
                OptionsController.instance.LoadDefaultOptions();
            }
        }
    }

    public void ShowOptionsMenu()
    {
        optionsContainer.SetActive(true);
        img_bg.color = img_bg_color;
        container_menu.transform.localScale = Vector3.one;
        exitTimeCounter = 0;
        tempHidden = false;
        sfxSelectedCounter = -1;
    }

    public void PlaySelectedSound()
    {
        sfxSelectedCounter++;
        if(sfxSelectedCounter > 0)
        {
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_selectTab);
        }
    }

    /// <summary>
    /// Waits in real time, so the delay also passes while Time.timeScale is zero.
    /// </summary>
    IEnumerator SetFirstFocus()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstFocus);
    }

    public void HideOptionsMenu()
    {
        if (inMenu) return;
        exit = true;
        OptionsController.instance.SaveOptions();
    }

    // Update is called once per frame
    void Update()
    {
        if (exit)
        {
            ExitEffect();
            if(exitTimeCounter > exitTime)
            {
                // Reset here, so the next hide starts from zero even if ShowOptionsMenu is not
                // called in between.
                exitTimeCounter = 0;
                exit = false;
                optionsContainer.SetActive(false);

                // Trigger continue back to pause menu in case we are in game
                if(UIPauseMenu.instance != null)
                {
                    UIPauseMenu.instance.Show();
                }

                // Or escape out of menu if in splash
                if(UISplashMenu.instance != null)
                {
                    UISplashMenu.instance.OptionsReturn();
                }
            }
        }
    }

    public void ExitEffect()
    {
        // Unscaled time, so the fade runs while the game is paused.
        exitTimeCounter += Time.unscaledDeltaTime;

        float progress = exitTimeCounter / exitTime;
        progress = Easing.Ease(progress, ease);

        img_bg.color = Color.Lerp(img_bg_color, Color.clear, progress);
        container_menu.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1,0,1), progress);
    }
}
