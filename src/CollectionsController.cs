/*
 * Switches the collections screen between three tabs, stickers, medals and fame, either by
 * clicking a tab or with buttons that cycle through them. Each Select method swaps the tab
 * sprites, brings the chosen tab to the front, shows only its container, records its index and
 * plays a sound. Update ignores the cycling buttons while the game is paused, while a new sticker
 * is being revealed, or while a sticker preview is open.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class CollectionsController : MonoBehaviour
{
    [Header("Tabs")]
    public Image stickersTab;
    public Image medalsTab;
    public Image fameTab;
    public GameObject lineSeparation;
    public Sprite tabOnline;
    public Sprite tabOffline;

    [Header("Containers")]
    public GameObject stickersContainer;
    public GameObject medalsContainer;
    public GameObject fameContainer;

    [Header("Controllers")]
    public StickersHandler stickerHandler;
    public UI_AchievementDisplay achievementsDisplay;

    [Header("SFX")]
    [EventRef] public string sfx_selectTab;

    /// <summary>
    /// Index of the active tab: 0 is stickers, 1 is medals, 2 is fame. The Select methods also set
    /// it, so clicking a tab and cycling stay in step.
    /// </summary>
    int currentIndex;

    void Start()
    {

    }

    void Update()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused())
        {
            return;
        }

        if (CollectionsHandler.instance.showingNewSticker)
        {
            return;
        }

        if (stickerHandler.stickerPreview.onPreview)
        {
            return;
        }

        // Either of these two buttons moves one tab back; either of the next two moves one tab
        // forward.
        if (InputBuffer.instance.rewiredInput.GetButtonDown("Defense Mode") || InputBuffer.instance.rewiredInput.GetButtonDown("Start Wave"))
        {
            GoToPrev();
        }

        if (InputBuffer.instance.rewiredInput.GetButtonDown("Block") || InputBuffer.instance.rewiredInput.GetButtonDown("Special 4"))
        {
            GoToNext();
        }

    }

    void GoToNext()
    {
        // Wraps forward: from 2 the index becomes 3, which resets to 0, so fame goes to stickers.
        currentIndex++;
        if (currentIndex > 2)
        {
            currentIndex = 0;

        }


        switch (currentIndex)
        {
            case 0:
                SelectStickersTab();
                break;
            case 1:
                SelectMedalsTab();
                break;
            case 2:
                SelectFameTab();
                break;
            default:
                break;
        }
    }

    void GoToPrev()
    {
        // Wraps backward: from 0 the index becomes -1, which resets to 2, so stickers goes to
        // fame.
        currentIndex--;

        if (currentIndex < 0)
        {
            currentIndex = 2;
        }

        switch (currentIndex)
        {
            case 0:
                SelectStickersTab();
                break;
            case 1:
                SelectMedalsTab();
                break;
            case 2:
                SelectFameTab();
                break;
            default:
                break;
        }
    }

    public void SelectStickersTab()
    {
        // The separator line moves to the end of the sibling list first and the chosen tab after
        // it. The chosen tab then draws above the line, while the other tabs stay under it.
        lineSeparation.transform.SetAsLastSibling();
        stickersTab.transform.SetAsLastSibling();

        stickersTab.sprite = tabOnline;
        medalsTab.sprite = tabOffline;
        fameTab.sprite = tabOffline;

        stickersContainer.SetActive(true);
        medalsContainer.SetActive(false);
        fameContainer.SetActive(false);

        currentIndex = 0;
        SFX_PlaySelectTab();
    }

    public void SelectMedalsTab()
    {
        lineSeparation.transform.SetAsLastSibling();
        medalsTab.transform.SetAsLastSibling();

        stickersTab.sprite = tabOffline;
        medalsTab.sprite = tabOnline;
        fameTab.sprite = tabOffline;

        stickersContainer.SetActive(false);
        medalsContainer.SetActive(true);
        fameContainer.SetActive(false);

        currentIndex = 1;
        SFX_PlaySelectTab();

        // The medal list reselects its entry through this coroutine. The coroutine runs on this
        // controller, not on the display.
        StartCoroutine(achievementsDisplay.WaitOneFrame());
    }

    public void SelectFameTab()
    {
        lineSeparation.transform.SetAsLastSibling();
        fameTab.transform.SetAsLastSibling();

        stickersTab.sprite = tabOffline;
        medalsTab.sprite = tabOffline;
        fameTab.sprite = tabOnline;

        stickersContainer.SetActive(false);
        medalsContainer.SetActive(false);
        fameContainer.SetActive(true);

        currentIndex = 2;
        SFX_PlaySelectTab();
    }

    void SFX_PlaySelectTab()
    {
        // No sound plays when the event path is blank.
        if (!string.IsNullOrWhiteSpace(sfx_selectTab))
        {
            SoundEffectsHandler.instance.Play2DSfx(sfx_selectTab);
        }
    }
}
