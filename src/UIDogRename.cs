/*
 * Runs the dog-naming popup. On enable it resets the exit animation and focuses the input field.
 * It also turns off keyboard control in the Rewired input and sets the game to in-menu, so typed
 * keys reach the text box. SetInfo loads the current name, which a rename must differ from. The
 * confirm, rescue-confirm and cancel paths each set exit once and call UI_RescueDog's Exit. Update
 * then plays the eased fade; when it completes, it restores keyboard control and the menu flag,
 * turns on activateOnFinish and disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDogRename : MonoBehaviour
{
    public DogRace currentRace;
    public string originalName;

    public Image img_bg;
    public GameObject infoContainer;
    public Image img_dogMugshot;

    public Color bgColor;

    public InputField input_field;
    public Text placeholderText;

    public float screenExitDuration;

    private bool exit;
    private float screenExitCounter;

    private EaseTransition ease = EaseTransition.SineEaseIn;

    public GameObject confirmButton;
    public GameObject[] activateOnFinish;

    private void OnEnable()
    {
        exit = false;
        screenExitCounter = 0;

        img_bg.color = bgColor;

        // Selection is set at once, and WaitOneFrame calls Select again at the end of the frame.
        EventSystem.current.SetSelectedGameObject(input_field.gameObject);

        infoContainer.transform.localScale = Vector3.one;

        // In this class keyboard control is restored only when the exit animation completes in
        // Update.
        InputBuffer.instance.rewiredInput.controllers.hasKeyboard = false;
        GeneralGameController.instance.inMenu = true;

        StartCoroutine(WaitOneFrame());
        StartCoroutine(WaitToRefocus());
    }

    private IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();

        input_field.Select();
    }

    /// <summary>
    /// Only waits through five end-of-frame points and changes no state.
    /// </summary>
    private IEnumerator WaitToRefocus()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    private void Update()
    {
        // Enter always takes the rescue-confirm path and Escape cancels, read straight from
        // Unity's Input. Both name methods already call UI_RescueDog.instance.Exit, so the key
        // press calls it a second time in the same frame. The calls also happen while already
        // exiting, when the name methods return early.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ConfirmRescueName();
            UI_RescueDog.instance.Exit();
            return;
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            CancelName();
            UI_RescueDog.instance.Exit();
            return;
        }

        if (exit)
        {
            Exit();

            // Strict greater-than, so the fade runs at least one frame past the full duration
            // before the popup closes.
            if (screenExitCounter > screenExitDuration)
            {
                exit = false;
                InputBuffer.instance.rewiredInput.controllers.hasKeyboard = true;

                for (int i =0; i < activateOnFinish.Length; i++)
                {
                    activateOnFinish[i].SetActive(true);
                }

                GeneralGameController.instance.inMenu = false;
                // Disabling the object stops its coroutines, and the next OnEnable starts again
                // from a cleared exit state.
                this.gameObject.SetActive(false);
            }
        }
    }

    public void FocusTextBox()
    {
        StartCoroutine(WaitToRefocus());

        EventSystem.current.SetSelectedGameObject(input_field.gameObject);
    }

    public void SetInfo(DogRace race, string name)
    {
        currentRace = race;
        // originalName holds the looked-up text, not the key, so later comparisons are against the
        // name the user saw.
        originalName = TextDatabase.GetText(name);

        input_field.text = TextDatabase.GetText(name);
        placeholderText.text = TextDatabase.GetText(name);

        // The passive list is searched first, then the super list; the race must be in one of them
        // for the sprite line.
        DogRecord d = DogListPassive.instance.GetDog(race);
        if(d == null)
        {
            d = DogListSuper.instance.GetDog(race);
        }

        img_dogMugshot.sprite = d.img_dogIcon;
    }

    public void EditName()
    {
        if (exit)
        {
            return;
        }

        StartCoroutine(WaitOneFrame());
        StartCoroutine(WaitToRefocus());
    }

    public void ConfirmName()
    {
        if (exit)
        {
            return;
        }
        
        // Blank text or an unchanged name counts as a cancel, which restores the original text.
        if (string.IsNullOrWhiteSpace(input_field.text) || input_field.text == originalName)
        {
            CancelName();
            return;
        }

        //DOGS RENAME IN OVERWORLD

        if(GameController.instance != null)
        {
            // Only the level's first rescued dog is renamed, and renameCount is set to 1 rather
            // than incremented.
            if(GameController.instance.rescuedDogsInLevel.Length != 0)
            {
                GameController.instance.rescuedDogsInLevel[0].dogName = input_field.text;
                GameController.instance.rescuedDogsInLevel[0].renameCount = 1;
            }
            
        }

        // The save is updated whether or not a GameController exists.
        DogDataSave.instance.SetDogName(currentRace, input_field.text);
        exit = true;

        UI_RescueDog.instance.Exit();
    }

    public void ConfirmRescueName()
    {
        if (exit)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(input_field.text) || input_field.text == originalName)
        {
            CancelName();
            return;
        }

        // Unlocked dogs are renamed in the save only. A dog not yet unlocked is renamed only on
        // the level's first rescued-dog entry, and only when a GameController exists.
        if (DogDataSave.instance.IsDogUnlocked(currentRace))
        {
            DogDataSave.instance.SetDogName(currentRace, input_field.text);

        }
        else
        {
            if (GameController.instance != null)
            {
                if (GameController.instance.rescuedDogsInLevel.Length != 0)
                {
                    GameController.instance.rescuedDogsInLevel[0].dogName = input_field.text;
                    GameController.instance.rescuedDogsInLevel[0].renameCount = 1;
                }

            }
        }

        exit = true;

        UI_RescueDog.instance.Exit();
    }

    public void CancelName()
    {
        if (exit)
        {
            return;
        }

        input_field.text = originalName;
        exit = true;

        UI_RescueDog.instance.Exit();
    }

    /// <summary>
    /// Called every frame by Update while exit is set. Example: screenExitDuration 0.5 with 0.25 s
    /// elapsed gives d = 0.5 before easing.
    /// </summary>
    public void Exit()
    {
        screenExitCounter += Time.deltaTime;

        float d = screenExitCounter / screenExitDuration;
        d = Easing.Ease(d, ease);

        img_bg.color = Color.Lerp(bgColor, Color.clear, d);
        infoContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), d);
    }
}
