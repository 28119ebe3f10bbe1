/*
 * Manages a sticker collection grid and its enlarged preview. BuildDictionary maps each
 * StickerRecord by race and must run before any call that reads stickersDictionary. SetStickers
 * then fills and unlocks stickers from the saved dogs' completed level counts. Hovering moves a
 * cursor and shows or hides the view button, and selecting an unlocked sticker opens the preview.
 * While the preview is open, horizontal input steps to the previous or next unlocked sticker with
 * wrap-around and a quarter-second cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using FMODUnity;

public class StickersHandler : MonoBehaviour
{
    public static StickersHandler instance;
    public StickerPreview stickerPreview;
    public Transform cursor;
    public GameObject btn_view;
    public StickerRecord[] stickers;
    [Header("SFX")]
    [EventRef()]
    public string sfx_moveCursor;
    [EventRef()]
    public string sfx_zoomInSticker;
    [EventRef()]
    public string sfx_zoomOutSticker;
    /// <summary>
    /// The records are the same objects as in stickers, so unlocking through this map also changes
    /// stickers[i].unlocked, which GoToPrev and GoToNext read.
    /// </summary>
    private Dictionary<DogRace, StickerRecord> stickersDictionary;
    /// <summary>
    /// Index into stickers, not into the dictionary.
    /// </summary>
    private int selectedIndex;
    private float previewSelectCooldownCounter;
    private float previewSelectCooldown = 0.25f;
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        StartCoroutine(WaitOneFrame());
    }
    /// <summary>
    /// Waits three ends of frame before hovering the first sticker.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        HoverSticker(0);
    }
    public void BuildDictionary()
    {
        stickersDictionary = new Dictionary<DogRace, StickerRecord>();
        for (int s = 0; s < stickers.Length; s++)
        {
            // A race listed twice in stickers makes Add throw.
            stickersDictionary.Add(stickers[s].race, stickers[s]);
        }
    }
    public void SetStickers()
    {
        // Without saved dog data nothing changes; this method only unlocks and never locks.
        if (DogDataSave.instance != null)
        {
            for (int i = 0; i < DogDataSave.instance.dogs.Count; i++)
            {
                if (stickersDictionary.ContainsKey(DogDataSave.instance.dogs[i].race))
                {
                    if (DogDataSave.instance.dogs[i].levelsCompleted >= Global.stickersTeamupCount)
                    {
                        if (NewStickerQueue.instance != null)
                        {
                            // With a NewStickerQueue present, a dog exactly at the count stays
                            // locked here and only a higher count unlocks. Example with a count of
                            // 3: 3 stays locked and 4 unlocks; without the queue, 3 already
                            // unlocks.
                            if (DogDataSave.instance.dogs[i].levelsCompleted > Global.stickersTeamupCount)
                            {
                                stickersDictionary[DogDataSave.instance.dogs[i].race].filled.SetActive(true);
                                stickersDictionary[DogDataSave.instance.dogs[i].race].unlocked = true;
                            }
                        }
                        else
                        {
                            stickersDictionary[DogDataSave.instance.dogs[i].race].filled.SetActive(true);
                            stickersDictionary[DogDataSave.instance.dogs[i].race].unlocked = true;
                        }
                    }
                }
            }
        }
    }
    public void Update()
    {
        // While the cooldown runs no input is read; it counts down with scaled deltaTime.
        if (previewSelectCooldownCounter > 0)
        {
            previewSelectCooldownCounter -= Time.deltaTime;
            return;
        }
        if (stickerPreview.onPreview)
        {
            // 0.2 acts as a dead zone on the stick.
            if (InputBuffer.instance.rewiredInput.GetAxis("Horizontal") < -0.2f)
            {
                GoToPrev();
            }
            if (InputBuffer.instance.rewiredInput.GetAxis("Horizontal") > 0.2f)
            {
                GoToNext();
            }
            // Vertical input either way only hands EventSystem focus back to the current sticker.
            if (InputBuffer.instance.rewiredInput.GetAxis("Vertical") < -0.2f)
            {
                SetSelectedSticker(selectedIndex);
            }
            if (InputBuffer.instance.rewiredInput.GetAxis("Vertical") > 0.2f)
            {
                SetSelectedSticker(selectedIndex);
            }
        }
    }
    /// <summary>
    /// Searches downward from the sticker before the current one, then wraps from the last sticker
    /// down to the one after the current. The current sticker is never picked; if no other is
    /// unlocked nothing moves, but the cooldown still starts. Example: 5 stickers, current 1, only
    /// 3 unlocked: the first loop checks 0, the second checks 4 and then picks 3.
    /// </summary>
    void GoToPrev()
    {
        bool foundNext = false;
        for (int i = selectedIndex - 1; i >= 0; i--)
        {
            if (stickers[i].unlocked)
            {
                foundNext = true;
                EventSystem.current.SetSelectedGameObject(stickers[i].empty);
                ShowSticker(i);
                break;
            }
        }
        if (foundNext == false)
        {
            for (int i = stickers.Length - 1; i > selectedIndex; i--)
            {
                if (stickers[i].unlocked)
                {
                    EventSystem.current.SetSelectedGameObject(stickers[i].empty);
                    ShowSticker(i);
                    break;
                }
            }
        }
        previewSelectCooldownCounter = previewSelectCooldown;
    }
    /// <summary>
    /// Mirrors GoToPrev: searches upward after the current sticker, then wraps from 0 up to just
    /// before it.
    /// </summary>
    void GoToNext()
    {
        bool foundNext = false;
        for (int i = selectedIndex + 1; i < stickers.Length; i++)
        {
            if (stickers[i].unlocked)
            {
                foundNext = true;
                EventSystem.current.SetSelectedGameObject(stickers[i].empty);
                ShowSticker(i);
                break;
            }
        }
        if (foundNext == false)
        {
            for (int i = 0; i < selectedIndex; i++)
            {
                if (stickers[i].unlocked)
                {
                    EventSystem.current.SetSelectedGameObject(stickers[i].empty);
                    ShowSticker(i);
                    break;
                }
            }
        }
        previewSelectCooldownCounter = previewSelectCooldown;
    }
    /// <summary>
    /// Does nothing while the preview is open; the cursor sound plays only if an event is set.
    /// </summary>
    public void HoverSticker(int index)
    {
        if (stickerPreview.onPreview == false)
        {
            if (string.IsNullOrWhiteSpace(sfx_moveCursor) == false)
            {
                SoundEffectsHandler.instance.Play2DSfx(sfx_moveCursor);
            }
            ShowSticker(index);
        }
    }
    public void SetSelectedSticker(int index)
    {
        EventSystem.current.SetSelectedGameObject(stickers[index].empty);
    }
    /// <summary>
    /// The cursor and selectedIndex always follow, even while a new sticker is being presented. The
    /// preview contents are replaced only if it is open and not ending and the sticker is unlocked.
    /// The view button then follows the sticker's unlocked state.
    /// </summary>
    void ShowSticker(int index)
    {
        cursor.position = stickers[index].empty.transform.position;
        selectedIndex = index;
        if (CollectionsHandler.instance.showingNewSticker)
        {
            return;
        }
        if (stickerPreview.onPreview && stickerPreview.ending == false)
        {
            stickerPreview.gameObject.SetActive(true);
            var sk = stickers[index].race;
            if (stickersDictionary[sk].unlocked)
            {
                stickerPreview.SetPreview(stickersDictionary[sk].previewImage);
                var dog = DogListPassive.instance.GetDog(sk);
                // The dog's name comes from the passive list, or from the super list when the
                // passive list has no dog of that race.
                if (dog == null)
                {
                    dog = DogListSuper.instance.GetDog(sk);
                }
                stickerPreview.SetName(TextDatabase.GetText(dog.dogRaceName));
                stickerPreview.SetPreviewText(TextDatabase.GetText(stickersDictionary[sk].title), TextDatabase.GetText(stickersDictionary[sk].description));
                stickerPreview.SetStickerPosition(stickersDictionary[sk].empty.transform.position);
                if (string.IsNullOrWhiteSpace(sfx_zoomInSticker) == false)
                {
                    SoundEffectsHandler.instance.Play2DSfx(sfx_zoomInSticker);
                }
            }
        }
        if (stickersDictionary[stickers[index].race].unlocked)
        {
            btn_view.SetActive(true);
        }
        else
        {
            btn_view.SetActive(false);
        }
    }
    /// <summary>
    /// Opens the preview only for an unlocked sticker, and not while a new sticker is being
    /// presented; SelectCurrentIndex does the same for selectedIndex.
    /// </summary>
    public void SelectSticker(int index)
    {
        if (CollectionsHandler.instance.showingNewSticker)
        {
            return;
        }
        if (stickersDictionary[stickers[index].race].unlocked)
        {
            SetStickerPreview(stickers[index].race);
        }
    }
    public void SelectCurrentIndex()
    {
        if (CollectionsHandler.instance.showingNewSticker)
        {
            return;
        }
        if (stickersDictionary[stickers[selectedIndex].race].unlocked)
        {
            SetStickerPreview(stickers[selectedIndex].race);
        }
    }
    /// <summary>
    /// When the preview is already open, only its contents change; ShowPreview with the sticker's
    /// position runs only when opening it.
    /// </summary>
    void SetStickerPreview(DogRace race)
    {
        if (stickersDictionary[race].unlocked)
        {
            stickerPreview.SetPreview(stickersDictionary[race].previewImage);
            var dog = DogListPassive.instance.GetDog(race);
            if (dog == null)
            {
                dog = DogListSuper.instance.GetDog(race);
            }
            if (string.IsNullOrWhiteSpace(sfx_zoomInSticker) == false)
            {
                SoundEffectsHandler.instance.Play2DSfx(sfx_zoomInSticker);
            }
            stickerPreview.SetName(TextDatabase.GetText(dog.dogRaceName));
            stickerPreview.SetPreviewText(TextDatabase.GetText(stickersDictionary[race].title), TextDatabase.GetText(stickersDictionary[race].description));
            if (stickerPreview.onPreview == false)
            {
                stickerPreview.ShowPreview(stickersDictionary[race].empty.transform.position);
            }
            stickerPreview.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The lock and unlock methods change both the flag and the filled object, and they throw for a
    /// race that is not mapped.
    /// </summary>
    public void SetStickerLocked(DogRace race)
    {
        stickersDictionary[race].unlocked = false;
        stickersDictionary[race].filled.SetActive(false);
    }
    public void SetStickerUnlocked(DogRace race)
    {
        stickersDictionary[race].unlocked = true;
        stickersDictionary[race].filled.SetActive(true);
    }
    /// <summary>
    /// The getters return Vector2.zero, null or an empty string for a race with no sticker, while
    /// the other methods index the map directly.
    /// </summary>
    public Vector2 GetStickerPosition(DogRace race)
    {
        if (stickersDictionary.ContainsKey(race))
        {
            return stickersDictionary[race].empty.transform.position;
        }
        return Vector2.zero;
    }
    public Sprite GetStickerPreviewImage(DogRace race)
    {
        if (stickersDictionary.ContainsKey(race))
        {
            return stickersDictionary[race].previewImage;
        }
        return null;
    }
    public string GetStickerPreviewTitle(DogRace race)
    {
        if (stickersDictionary.ContainsKey(race))
        {
            return stickersDictionary[race].title;
        }
        return "";
    }
    public string GetStickerPreviewDescription(DogRace race)
    {
        if (stickersDictionary.ContainsKey(race))
        {
            return stickersDictionary[race].description;
        }
        return "";
    }
}

/// <summary>
/// The empty object is what the EventSystem selects and where the cursor and preview are placed;
/// the filled object is active when the sticker is unlocked.
/// </summary>
[Serializable]
public class StickerRecord
{
    public DogRace race;
    public GameObject empty;
    public GameObject filled;
    public Sprite previewImage;
    public string title;
    public string description;
    public bool unlocked;
}
