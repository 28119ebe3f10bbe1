/*
 * Runs the pause menu as a scene-wide singleton. Show opens the canvas, restores the background
 * and menu scale, blocks overworld interaction when that exists and, two frames later, clears
 * inModal and re-selects the remembered button. The actions share two flags, inModal while a
 * confirmation modal, options or Doggopedia is open and exitPause while the close animation runs,
 * and most of them return early on one or both. ExitPause starts the close, and Update then runs
 * ExitEffect each frame and, once exitTime has passed, hides the canvas, resets the remembered
 * button to the first and releases overworld interaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FMODUnity;

public class UIPauseMenu : MonoBehaviour
{
    public static UIPauseMenu instance;
    public GameObject PauseCanvas;
    public Image img_bg;
    public GameObject container_menu;
    public Color img_bg_color;
    public float exitTime = 0.2f;
    EaseTransition ease = EaseTransition.SineEaseIn;

    private float exitTImeCounter;

    [HideInInspector]
    public bool exitPause;

    public Button[] buttons;
    public bool inModal;
    /// <summary>
    /// Index of the button that opened the last modal or submenu; WaitOneFrame re-selects it and
    /// Update resets it to 0 after closing.
    /// </summary>
    int selectedButtonIndex;


    [EventRef] public string sfx_selectedOption;
    [EventRef] public string sfx_confirmOption;
    /// <summary>
    /// Starts at -1 so the first sound call after a reset counts up to 0 and stays silent; later
    /// calls play.
    /// </summary>
    private int sfxSelectedCount = -1;

    private void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        // Resetting before every Select means that a select sound raised by any of these
        // selections lands on 0 and stays silent.
        sfxSelectedCount = -1;
        PauseCanvas.SetActive(true);
        img_bg.color = img_bg_color;
        container_menu.transform.localScale = Vector3.one;
        exitTImeCounter = 0;

        if (OverworldInteraction.instance != null)
        {
            OverworldInteraction.instance.interacting = true;
        }
        for (int i = 0; i < buttons.Length; i++)
        {
            sfxSelectedCount = -1;    
            buttons[i].Select();

        }
        sfxSelectedCount = -1;
        StartCoroutine(WaitOneFrame());
        
    }

    /// <summary>
    /// With the counter reset to -1, the first call reaches 0 and plays nothing, and the second
    /// reaches 1 and plays.
    /// </summary>
    public void PlaySelectedSound()
    {
        sfxSelectedCount++;
        if(sfxSelectedCount > 0)
        {
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_selectedOption);
        }
    }

    public void PlayConfirmSound()
    {
        sfxSelectedCount++;
        if(sfxSelectedCount > 0)
        {
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_selectedOption);
        }
    }

    /// <summary>
    /// Waits two end-of-frames before clearing inModal and re-selecting the stored button, so
    /// selection lands after the loop in Show.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        inModal = false;
        buttons[selectedButtonIndex].Select();
    }

    /// <summary>
    /// Hiding each button's target graphic removes the selection highlight while the close
    /// animation plays.
    /// </summary>
    public void ExitPause()
    {
        exitPause = true;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].targetGraphic.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (exitPause)
        {
            ExitEffect();
            // Uses a strict greater-than, so the animation keeps running on the frame the counter
            // exactly equals exitTime.
            if (exitTImeCounter > exitTime)
            {
                exitTImeCounter = 0;
                exitPause = false;
                PauseCanvas.SetActive(false);
                selectedButtonIndex = 0;

                if (OverworldInteraction.instance != null)
                {
                    OverworldInteraction.instance.interacting = false;
                }


            }
        }
    }

    /// <summary>
    /// Ignored while a modal is open or the menu is closing; otherwise the resume goes through
    /// RealResume two frames later.
    /// </summary>
    public void Resume()
    {
        if(inModal)
        {
            return;
        }

        if (exitPause)
        {
            return;
        }

        StartCoroutine(RealResume());
        PlayConfirmSound();
    }

    /// <summary>
    /// Hands the resume to GeneralGameController.TryPause and releases overworld interaction when
    /// an overworld exists.
    /// </summary>
    IEnumerator RealResume()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        GeneralGameController.instance.TryPause();
        if (OverworldInteraction.instance != null)
        {
            OverworldInteraction.instance.interacting = false;
        }
    }

    /// <summary>
    /// Stores the calling button index for re-selection and opens a yes/no modal; yes restarts the
    /// level through RestartConfirm.
    /// </summary>
    public void Restart(int index)
    {
        if (exitPause)
        {
            return;
        }

        selectedButtonIndex = index;

        inModal = true;
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage("Are you sure you want to restart?");
        ModalHandler.instance.SetButton1Action(() =>
        {
            RestartConfirm();
        });
        // Both SetButton2Action calls add to button 2: No shows the menu again and closes the
        // window.
        ModalHandler.instance.SetButton2Action(() =>
        {
            Show();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            ModalHandler.instance.RemoveModalWindow();
        });

        PlayConfirmSound();
    }

    void RestartConfirm()
    {
        inModal = false;
        GeneralGameController.instance.RestartLevelManual();
    }

    /// <summary>
    /// Hides the pause canvas while the options menu is open; inModal stays set until a later Show
    /// clears it.
    /// </summary>
    public void Options(int index)
    {
        if(exitPause || inModal)
        {
            return;
        }

        selectedButtonIndex = index;
        inModal = true;
        ui_options.instance.ShowOptionsMenu();
        PauseCanvas.SetActive(false);
        PlayConfirmSound();
    }

    public void Doggopedia(int index)
    {
        if (exitPause || inModal)
        {
            return;
        }

        selectedButtonIndex = index;
        inModal = true;
        DoggopediaController.instance.Show();
        PauseCanvas.SetActive(false);
        PlayConfirmSound();
    }

    /// <summary>
    /// Opens the same kind of yes/no modal as Restart; yes leaves through ExitMapConfirm.
    /// </summary>
    public void ExitMap(int index)
    {
        if(exitPause)
        {
            return;
        }

        selectedButtonIndex = index;

        inModal = true;
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage("Are you sure you want to exit to map?");
        ModalHandler.instance.SetButton1Action(() =>
        {
            ExitMapConfirm();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            Show();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            ModalHandler.instance.RemoveModalWindow();
        });

    }
    public void ExitMapConfirm()
    {
        inModal = false;
        GeneralGameController.instance.ExitGame();
    }

    /// <summary>
    /// Does not store a button index, so the next Show re-selects whichever index was stored
    /// before.
    /// </summary>
    public void Quit()
    {
        if(exitPause)
        {
            return;
        }

        inModal = true;
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage("Are you sure you want to exit?");
        ModalHandler.instance.SetButton1Action(() =>
        {
            QuitConfirm();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            Show();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            ModalHandler.instance.RemoveModalWindow();
        });
        PlayConfirmSound();

    }
    public void QuitConfirm()
    {
        inModal = false;
        GeneralGameController.instance.ExitGame();
    }
    /// <summary>
    /// Opens a yes/no modal whose yes goes to ExitMenuConfirm.
    /// </summary>
    public void ExitMenu(int index)
    {
        selectedButtonIndex = index;
        inModal = true;
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage("Are you sure you want to exit to menu?");
        ModalHandler.instance.SetButton1Action(() =>
        {
            ExitMenuConfirm();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            Show();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            ModalHandler.instance.RemoveModalWindow();
        });
        PlayConfirmSound();
    }
    public void ExitMenuConfirm()
    {
        inModal = false;
        GeneralGameController.instance.ExitToMenu();
    }


    //EXIT ANIMATION

    public void ExitEffect()
    {
        // Eases the 0-to-1 progress; with exitTime 0.2, after 0.1 s the raw progress is 0.5. The
        // background fades to clear and the menu's Y scale falls to 0, with Lerp clamping progress
        // past 1.
        exitTImeCounter += Time.deltaTime;
        float perc = exitTImeCounter / exitTime;
        perc = Easing.Ease(perc, ease);

        img_bg.color = Color.Lerp(img_bg_color, Color.clear, perc);
        container_menu.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), perc);
    }
}
