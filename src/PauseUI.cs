/*
 * Shows the pause panel while the game controller reports a real pause, and routes the panel's
 * buttons back to the controller. Update only shows it when the game is not pseudo-paused, won or
 * lost, and the paused flag means the panel toggles once per change instead of every frame.
 * Restart hides the panel and opens a confirmation modal. One modal button restarts the level; the
 * other brings the panel back with its earlier focus.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PauseUI : MonoBehaviour
{
    public GameObject pausePanel;

    bool paused = false;

    GameObject lastSelected;

    // Update is called once per frame
    void Update()
    {
        if(GeneralGameController.instance.IsPaused() && !GeneralGameController.instance.IsPseudoPaused() && !GeneralGameController.instance.IsVictory() && !GeneralGameController.instance.IsGameOver())
        {
            if (!paused)
            {
                paused = true;
                pausePanel.SetActive(paused);
            }
        }
        else
        {
            if (paused)
            {
                paused = false;
                pausePanel.SetActive(paused);

                // Leaving the pause also closes any open modal, such as the restart confirmation,
                // so it does not stay over the running game.
                ModalHandler.instance.RemoveModalWindow();
            }
        }
    }

    public void HidePauseUI()
    {
        // The focused object is remembered before hiding so that ShowPauseUI can select it again.
        lastSelected = EventSystem.current.currentSelectedGameObject;
        pausePanel.SetActive(false);
    }

    public void ShowPauseUI()
    {
        pausePanel.SetActive(true);
        StartCoroutine(SetFocus());
    }

    IEnumerator SetFocus()
    {
        // Selection waits until the end of the frame so that the reactivated panel is live before
        // its button is selected.
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(lastSelected);
    }

    public void Resume()
    {
        // The panel is not hidden here; Update hides it once IsPaused reports false.
        GeneralGameController.instance.Pause();
    }

    public void Restart()
    {
        HidePauseUI();
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage("Are you sure you want to restart?");
        ModalHandler.instance.SetButton1Action(() =>
        {
            RestartConfirm();
        });
        ModalHandler.instance.SetButton2Action(() =>
        {
            ShowPauseUI();
        });
    }

    void RestartConfirm()
    {
        GeneralGameController.instance.RestartLevel();
    }

    public void Options()
    {
    }

    public void ExitMap()
    {
        GeneralGameController.instance.ExitGame();
    }

    public void ExitMapConfirm()
    {
    }

    public void Quit()
    {
    }

    public void QuitConfirm()
    {
        GeneralGameController.instance.ExitGame();

    }
}
