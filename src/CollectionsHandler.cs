/*
 * Opens, closes and animates the collections menu, and runs the reveal of newly earned stickers.
 * Awake and Start prepare the sticker and achievement views and lock any stickers still waiting in
 * the queue. RevealNewSticker can then unlock them one at a time with a timed zoom preview. While
 * the menu is open, Update keeps the game in menu mode and the player hidden. Exit starts a short
 * fade-and-squash, which Update drives until the menu is hidden and the player is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CollectionsHandler : MonoBehaviour
{
    public static CollectionsHandler instance;
    public GameObject containerGeneral;
    public GameObject collectionsContainer;
    public GameObject containerButtons;
    public StickersHandler stickersHandler;
    public StickerPreview newStickersPreview;
    public UI_AchievementDisplay achievementsDisplay;

    public float newStickerPreviewTime = 3f;
    /// <summary>
    /// Scaled time since the current reveal started; RevealNewStickerCont compares it against
    /// newStickerPreviewTime.
    /// </summary>
    float newStickerPreviewTimeCounter;

    bool showingStickersScreen;

    bool inPreview;

    public bool showingNewSticker { get; set; }

    public Image img_bg;
    public Color img_bg_color;
    public float exitTime = 0.2f;
    float exitTImeCounter;
    bool exitCollections;

    EaseTransition ease = EaseTransition.SineEaseIn;

    void Awake()
    {
        instance = this;
        stickersHandler.BuildDictionary();

        // The achievement list is built over several frames by a coroutine that runs on this
        // object.
        StartCoroutine(achievementsDisplay.BuildCurrentSection());
    }

    void Start()
    {
        stickersHandler.SetStickers();

        if (NewStickerQueue.instance != null)
        {
            for (int i = 0; i < NewStickerQueue.instance.newStickers.Count; i++)
            {
                // Stickers waiting to be revealed are shown locked first, so the reveal visibly
                // unlocks them.
                stickersHandler.SetStickerLocked(NewStickerQueue.instance.newStickers[i]);
            }
        }

    }

    void Update()
    {
        // Checked every frame, so inMenu stays set and the player stays hidden for as long as the
        // menu is open.
        if (containerGeneral.activeInHierarchy)
        {
            GeneralGameController.instance.inMenu = true;
            if (Player.instance != null)
            {
                Player.instance.gameObject.SetActive(false);
            }
        }


        // Exit sets exitCollections. Once the effect has run past exitTime, the menu is hidden and
        // the player and overworld interaction are restored.
        if (exitCollections)
        {
            ExitEffect();
            if (exitTImeCounter > exitTime)
            {
                exitTImeCounter = 0f;
                exitCollections = false;

                containerGeneral.SetActive(false);
                GeneralGameController.instance.inMenu = false;
                if (OverworldInteraction.instance != null)
                {
                    OverworldInteraction.instance.interacting = false;
                }
                if (Player.instance != null)
                {
                    Player.instance.gameObject.SetActive(true);
                }
            }
        }


    }

    public void ShowCollection()
    {
        GeneralGameController.instance.inMenu = true;
        containerGeneral.SetActive(true);
        containerButtons.SetActive(true);
        img_bg.color = img_bg_color;
        // Undoes the faded colour and flattened scale that ExitEffect leaves behind.
        collectionsContainer.transform.localScale = Vector3.one;
    }

    public void RevealNewSticker(DogRace race)
    {
        showingNewSticker = true;

        newStickersPreview.SetPreview(stickersHandler.GetStickerPreviewImage(race));

        // Races missing from the passive dog list are looked up in the super dog list.
        DogRecord dogRecord = DogListPassive.instance.GetDog(race);
        if (dogRecord == null)
        {
            dogRecord = DogListSuper.instance.GetDog(race);
        }
        newStickersPreview.SetName(TextDatabase.GetText(dogRecord.dogRaceName));

        newStickersPreview.SetPreviewText(TextDatabase.GetText(stickersHandler.GetStickerPreviewTitle(race)), TextDatabase.GetText(stickersHandler.GetStickerPreviewDescription(race)));
        newStickersPreview.ShowNewSticker();

        newStickerPreviewTimeCounter = 0f;
        StartCoroutine(RevealNewStickerCont(race));
        if (OverworldInteraction.instance != null)
        {
            OverworldInteraction.instance.interacting = true;
        }
    }

    IEnumerator RevealNewStickerCont(DogRace race)
    {
        while (newStickersPreview.onPreview)
        {
            newStickerPreviewTimeCounter += Time.deltaTime;

            // With the default 3 second preview, the menu opens behind the preview at 2 seconds
            // and the preview starts zooming back at 3 seconds.
            if (!showingStickersScreen && newStickerPreviewTimeCounter >= (newStickerPreviewTime * 2f / 3f))
            {
                showingStickersScreen = true;

                containerGeneral.gameObject.SetActive(true);
            }

            if (newStickerPreviewTimeCounter > newStickerPreviewTime && !newStickersPreview.ending)
            {
                // The zoom-out aims at this race's slot in the sticker grid. EndPreview does
                // nothing while the zoom-in is still running, so this check repeats each frame
                // until the call takes effect.
                newStickersPreview.SetStickerPosition(stickersHandler.GetStickerPosition(race));

                newStickersPreview.EndPreview();
            }
            yield return new WaitForEndOfFrame();
        }
        // Reached only after the preview has finished its zoom-out and cleared onPreview.
        stickersHandler.SetStickerUnlocked(race);

        showingNewSticker = false;
    }

    public void Exit()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused())
        {
            return;
        }
        if (showingNewSticker || stickersHandler.stickerPreview.onPreview)
        {
            return;
        }


        // Menu mode and the player are restored at once. The menu itself is hidden later, by
        // Update, when the exit effect ends.
        GeneralGameController.instance.inMenu = false;
        containerButtons.SetActive(false);
        exitCollections = true;
        exitTImeCounter = 0f;

        if (Player.instance != null)
        {
            Player.instance.gameObject.SetActive(true);
        }
        if (OverworldInteraction.instance != null)
        {
            OverworldInteraction.instance.interacting = false;
        }
    }

    public void ExitEffect()
    {
        exitTImeCounter += Time.deltaTime;
        // Example: with exitTime 0.2 and 0.1 s elapsed, the ratio is 0.5 before easing. The
        // background fades toward clear and the container's height scale shrinks toward zero.
        // Color.Lerp and Vector3.Lerp clamp the eased value to 0..1 on a frame that overshoots.
        float ratio = exitTImeCounter / exitTime;

        ratio = Easing.Ease(ratio, ease);

        img_bg.color = Color.Lerp(img_bg_color, Color.clear, ratio);
        collectionsContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1f, 0f, 1f), ratio);
    }
}
