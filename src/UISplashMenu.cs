/*
 * Runs the title menu through a singleton. Start shows Continue and Load only when slot 0, 1 or 2
 * has data, then gives focus to a default button. optionSelected is a shared lock: each action
 * (new game, continue, load, options, credits) runs only while it is false and then sets it.
 * Update slides the button container off to endX while the lock is set and back while it is clear.
 * New game and load open the file-select screen and set game_new or game_load, so SelectFile knows
 * which path a chosen slot takes. Return and OptionsReturn clear the lock and give focus back to
 * the button that opened the submenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISplashMenu : MonoBehaviour
{
    public static UISplashMenu instance;

    public string tutorialScene;
    public string worldScene;
    public string creditsScene;

    /// <summary>
    /// Stays -1 until a UISaveFile slot is selected; the parameterless SelectFile passes whatever
    /// value is here.
    /// </summary>
    [HideInInspector] public int selectedFile = -1;

    //Buttons Container:
    public RectTransform buttonsContainer;
    /// <summary>
    /// Hidden container x, and the seconds each slide takes.
    /// </summary>
    float endX = 1080;
    float moveTime = 0.2f;

    //Buttons:
    public GameObject btn_newGame;
    public GameObject btn_continue;
    public GameObject btn_load;
    public GameObject btn_options;

    //File selection:
    public GameObject screen_fileSelect;

    /// <summary>
    /// Lock that blocks a second menu action and drives the container slide in Update.
    /// </summary>
    bool optionSelected;
    /// <summary>
    /// Slot that NewGameOverWrite restarts; NewGameSelect sets it, as does LoadSaveFile for an
    /// empty slot.
    /// </summary>
    int selectedIndex;
    bool game_new;
    bool game_load;
    /// <summary>
    /// Button that opened the current submenu, refocused by Return and OptionsReturn.
    /// </summary>
    GameObject lastSelected;

    private void Awake()
    {
        // Save slots reach the menu through this reference to write selectedFile.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only slots 0 to 2 are checked, so data in any other slot does not enable Continue or
        // Load.
        if (!GameSaveDataController.instance.HasSaveData(0)
            && !GameSaveDataController.instance.HasSaveData(1)
            && !GameSaveDataController.instance.HasSaveData(2))
        {
            btn_continue.SetActive(false);
            btn_load.SetActive(false);
        }
        else
        {
            btn_continue.SetActive(true);
            btn_load.SetActive(true);
        }

        StartCoroutine(CheckFocus());
        // Captured in Start, before any Update, so both slide lerps use the layout's resting x.
        originalX = buttonsContainer.anchoredPosition.x;
    }

    /// <summary>
    /// Reruns the default-focus routine for callers that bring the menu back.
    /// </summary>
    public void ActivateButton()
    {
        StartCoroutine(CheckFocus());
    }

    /// <summary>
    /// Called every frame while the lock is set. moveTimeCounter grows by frame time and perc =
    /// counter / moveTime; with 0.2 s at 60 fps the slide takes about 12 frames. When perc reaches
    /// 1 it is clamped, the hidden flag is set and the counter resets for the next slide. Clearing
    /// buttonsShown lets ShowButtons run again later.
    /// </summary>
    private void HideButtons()
    {
        buttonsShown = false;
        if (!buttonsHidden)
        {
            moveTimeCounter += Time.deltaTime;
            perc = moveTimeCounter / moveTime;
            if (perc >= 1.0f)
            {
                perc = 1;
                buttonsHidden = true;
                moveTimeCounter = 0f;
            }

            buttonsContainer.anchoredPosition = new Vector2(Mathf.Lerp(originalX, endX, perc), buttonsContainer.anchoredPosition.y);
        }
    }

    private void ShowButtons()
    {
        buttonsHidden = false;
        if (!buttonsShown)
        {
            moveTimeCounter += Time.deltaTime;
            perc = moveTimeCounter / moveTime;
            if (perc >= 1.0f)
            {
                perc = 1;
                buttonsShown = true;
                moveTimeCounter = 0f;
            }

            // Same timing as HideButtons, but the lerp runs from endX back to originalX.
            buttonsContainer.anchoredPosition = new Vector2(Mathf.Lerp(endX, originalX, perc), buttonsContainer.anchoredPosition.y);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (optionSelected)
        {
            HideButtons();
        }
        else
        {
            ShowButtons();
        }
    }

    /// <summary>
    /// Waits 0.1 s, then picks Continue if it is visible and New Game otherwise. The selection is
    /// cleared first and set again after the frame ends, so the button really receives a new
    /// selection even if it was already the selected object.
    /// </summary>
    IEnumerator CheckFocus()
    {
        yield return new WaitForSeconds(0.1f);
        if (!btn_continue.activeInHierarchy)
        {
            EventSystem.current.SetSelectedGameObject(null);
            yield return new WaitForEndOfFrame();
            EventSystem.current.SetSelectedGameObject(btn_newGame);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(null);
            yield return new WaitForEndOfFrame();
            EventSystem.current.SetSelectedGameObject(btn_continue);
        }
    }

    //New Game:
    public void NewGame()
    {
        if (!optionSelected)
        {
            screen_fileSelect.SetActive(true);
            optionSelected = true;
            game_new = true;

            //New game mode information (only in new game so it cannot change mid game):
            GameSaveDataController.instance.newGamePlus = false;
            DogOrder.instance.randomized = false;

            lastSelected = btn_newGame;
        }
    }

    /// <summary>
    /// An occupied slot asks for confirmation: Yes overwrites, No reopens the file screen. An empty
    /// slot is overwritten at once. The file screen is hidden in both cases.
    /// </summary>
    public void NewGameSelect(int index)
    {
        selectedIndex = index;
        if (GameSaveDataController.instance.HasSaveData(index))
        {
            ModalHandler.instance.CreateModal();
            ModalHandler.instance.SetMessage("This will overwrite the save file!\nContinue?");
            ModalHandler.instance.SetOption1Text("Yes");
            ModalHandler.instance.SetOption2Text("No");
            ModalHandler.instance.SetButton1Action(() =>
            {
                NewGameOverWrite();
            });
            ModalHandler.instance.SetButton2Action(() =>
            {
                NewGameCancel();
            });
        }
        else
        {
            NewGameOverWrite();
        }

        screen_fileSelect.SetActive(false);
    }

    public void NewGameCancel()
    {
        ModalHandler.instance.RemoveModalWindow();
        screen_fileSelect.SetActive(true);
    }

    /// <summary>
    /// Replaces any open modal with a randomize prompt. Yes shuffles the dog order and sets
    /// newGamePlus before overwriting; No overwrites with the defaults set in NewGame.
    /// </summary>
    public void NewGameOptions()
    {
        ModalHandler.instance.RemoveModalWindow();
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage("Randomize dog rescues?");
        ModalHandler.instance.SetOption1Text("Yes");
        ModalHandler.instance.SetOption2Text("No");
        ModalHandler.instance.SetButton1Action(() =>
        {
            NewGameOptionsRandomizeDogs();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            NewGameOverWrite();
        });
    }

    public void NewGameOptionsRandomizeDogs()
    {
        DogOrder.instance.Randomize();
        GameSaveDataController.instance.newGamePlus = true;
        NewGameOverWrite();
    }

    public void NewGameOverWrite()
    {
        // Order: instances are reset, then the chosen slot's data is restarted, then the scene
        // change is queued.
        InstanceReset.instance.ResetInstances();

        GameSaveDataController.instance.RestartSaveData(selectedIndex);
        // The scene change waits for the end of the frame, so the modal is still removed on the
        // next line this frame.
        StartCoroutine(ToTutorialScene());
        ModalHandler.instance.RemoveModalWindow();
    }

    //Continue:
    public void Continue()
    {
        if (!optionSelected)
        {
            // Loads the most recent save and fades to the world scene; setting the lock makes
            // further presses do nothing.
            GameSaveDataController.instance.LoadLatestSaveData();
            StartCoroutine(ToNextScene());
            optionSelected = true;
        }
    }

    //Load Game:
    public void LoadSelectFile()
    {
        if (!optionSelected)
        {
            screen_fileSelect.SetActive(true);
            optionSelected = true;
            game_load = true;

            lastSelected = btn_load;
        }
    }

    /// <summary>
    /// An occupied slot is loaded, then goes to the tutorial scene if its saved position is
    /// chapter0/extra6 and to the world scene otherwise. An empty slot starts a fresh game there:
    /// it restarts the data and goes to the tutorial, with no modal and no instance reset.
    /// </summary>
    public void LoadSaveFile(int index)
    {
        if (GameSaveDataController.instance.HasSaveData(index))
        {
            GameSaveDataController.instance.LoadSaveData(index);
            if (GameSaveDataController.instance.gameSaveData.playerCharacterData.currentGameWorld == GameWorlds.chapter0
                && GameSaveDataController.instance.gameSaveData.playerCharacterData.currentGameLevel == GameLevels.extra6)
            {
                StartCoroutine(ToTutorialScene());
            }
            else
            {
                StartCoroutine(ToNextScene());
            }
        }
        else
        {
            selectedIndex = index;
            GameSaveDataController.instance.RestartSaveData(selectedIndex);
            StartCoroutine(ToTutorialScene());
        }
        screen_fileSelect.SetActive(false);
    }

    //Select file:
    public void SelectFile(int index)
    {
        selectedFile = index;
        if (game_new)
        {
            NewGameSelect(index);
        }
        if (game_load)
        {
            LoadSaveFile(index);
        }
    }

    //selects the file you hovered on
    public void SelectFile()
    {
        if (game_new)
        {
            NewGameSelect(selectedFile);
        }
        if (game_load)
        {
            LoadSaveFile(selectedFile);
        }
    }

    /// <summary>
    /// Closes the file screen and clears the lock and both mode flags, so the container slides back
    /// in and another action can start.
    /// </summary>
    public void Return()
    {
        screen_fileSelect.SetActive(false);
        optionSelected = false;
        game_new = false;
        game_load = false;

        EventSystem.current.SetSelectedGameObject(lastSelected);
    }

    //Options:
    public void Options()
    {
        if (!optionSelected)
        {
            optionSelected = true;
            ui_options.instance.ShowOptionsMenu();

            lastSelected = btn_options;
        }
    }

    /// <summary>
    /// Only releases the lock and restores focus; it does not touch the options menu.
    /// </summary>
    public void OptionsReturn()
    {
        optionSelected = false;
        EventSystem.current.SetSelectedGameObject(lastSelected);
    }

    //Credits:
    public void Credits()
    {
        if (!optionSelected)
        {
            optionSelected = true;
            // The lock stays set, so the buttons slide out while the scene fades to the credits.
            SceneFadeInOut.instance.EndScene(creditsScene);
        }
    }

    //Change scene:
    IEnumerator ToTutorialScene()
    {
        yield return new WaitForEndOfFrame();
        SceneFadeInOut.instance.EndScene(tutorialScene);
    }

    IEnumerator ToNextScene()
    {
        yield return new WaitForEndOfFrame();
        SceneFadeInOut.instance.EndScene(worldScene);
    }

    /// <summary>
    /// Starts at -1, so the first PlaySelectedSound call only raises it to 0 and makes no sound;
    /// from the second call on, each call plays the sound.
    /// </summary>
    int buttonSelectedPlayCount = -1;
    [FMODUnity.EventRef] public string buttonSelectedSound;
    public void PlaySelectedSound()
    {
        buttonSelectedPlayCount++;

        if (buttonSelectedPlayCount <= 0)
        {
            return;
        }

        SoundEffectsHandler.instance.FMODPlaySfx(buttonSelectedSound);
    }

    //Animation for the button container
    bool buttonsHidden;
    bool buttonsShown;
    float originalX;
    /// <summary>
    /// Shared by both slide directions and reset to 0 only when a slide finishes.
    /// </summary>
    float moveTimeCounter;
    float perc;
}
