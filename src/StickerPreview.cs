/*
 * Animates a full-screen sticker preview. The image zooms from a grid slot, small and offset, to
 * the centre at full size while the background fades in, and then back again. ShowPreview or
 * ShowNewSticker starts the zoom-in, and EndPreview starts the zoom-out. Update advances whichever
 * zoom is running on unscaled time and lets the cancel button close an ordinary preview. onPreview
 * stays true from the start of the zoom-in until the zoom-out is complete.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class StickerPreview : MonoBehaviour
{
    public float smallScale = 0.34f;
    public float bigScale = 1f;
    public bool onPreview;
    public Image bg_preview;
    public Image img_preview;
    public GameObject txt_preview;
    public Text txt_dogName;
    public GameObject textContainer;
    public Text txt_title;
    public Text txt_description;
    public Color targetBgColor;
    public float previewShowtime = 0.15f;
    public EaseTransition easingTransition;

    /// <summary>
    /// Position of the grid slot relative to the canvas centre; the zoom starts or ends here.
    /// </summary>
    Vector2 initialPos;
    public bool showing;
    public bool ending;

    /// <summary>
    /// Seconds into the zoom. It counts up from 0 while showing and down from previewShowtime while
    /// ending.
    /// </summary>
    float previewShotimeCounter;

    float perc;

    public CanvasScaler canvasScaler;

    void Update()
    {
        if (showing)
        {
            previewShotimeCounter += Time.unscaledDeltaTime;
            // Example: with previewShowtime 0.15 and 0.075 s elapsed, perc is 0.5. The background
            // is then halfway to targetBgColor and the image halfway to the centre, while the
            // scale follows the eased value.
            perc = previewShotimeCounter / previewShowtime;
            perc = perc >= 1f ? 1f : perc;
            bg_preview.color = Color.Lerp(Color.clear, targetBgColor, perc);
            img_preview.rectTransform.anchoredPosition = Vector2.Lerp(initialPos, Vector2.zero, perc);
            img_preview.transform.localScale = Mathf.Lerp(smallScale, bigScale, Easing.Ease(perc, easingTransition)) * Vector3.one;

            if (perc >= 1f)
            {
                showing = false;
            }
        }

        if (ending)
        {
            previewShotimeCounter -= Time.unscaledDeltaTime;
            perc = previewShotimeCounter / previewShowtime;
            perc = perc <= 0f ? 0f : perc;
            bg_preview.color = Color.Lerp(Color.clear, targetBgColor, perc);
            img_preview.rectTransform.anchoredPosition = Vector2.Lerp(initialPos, Vector2.zero, perc);
            img_preview.transform.localScale = Mathf.Lerp(smallScale, bigScale, Easing.Ease(perc, easingTransition)) * Vector3.one;

            // When the zoom-out reaches 0, the preview closes and onPreview clears, which ends the
            // wait loop in CollectionsHandler.RevealNewStickerCont.
            if (perc <= 0f)
            {
                ending = false;
                onPreview = false;
                bg_preview.gameObject.SetActive(false);
                img_preview.gameObject.SetActive(false);
            }
        }


        if (onPreview && !ending)
        {
            // New-sticker reveals cannot be cancelled here; they end on a timer in
            // CollectionsHandler.
            if (!CollectionsHandler.instance.showingNewSticker)
            {
                if (InputBuffer.instance.rewiredInput.GetButtonDown("UICancel"))
                {
                    EndPreview();
                }
            }
        }
    }

    public void SetPreview(Sprite sprite)
    {

        img_preview.sprite = sprite;
    }

    public void SetName(string name)
    {
        txt_dogName.text = name;
    }

    public void SetPreviewText(string title, string desc)
    {
        txt_title.text = title;
        txt_description.text = desc;
    }

    public void ShowPreview(Vector2 initialPos)
    {
        // Ignored while a zoom is already running.
        if (!showing && !ending)
        {
            showing = true;
            // Shifts the point by half the canvas reference resolution so the canvas centre maps
            // to zero. For example, with 1920x1080, (960, 540) becomes (0, 0).
            this.initialPos = initialPos - new Vector2(canvasScaler.referenceResolution.x / 2f, canvasScaler.referenceResolution.y / 2f);
            previewShotimeCounter = 0f;
            onPreview = true;
            bg_preview.gameObject.SetActive(true);
            img_preview.gameObject.SetActive(true);
            textContainer.SetActive(true);
            txt_preview.SetActive(true);
        }
    }

    public void EndPreview()
    {
        // Also ignored during the zoom-in, so a preview can only start closing once it is fully
        // open.
        if (!showing && !ending)
        {
            ending = true;
            previewShotimeCounter = previewShowtime;
            textContainer.SetActive(false);
            txt_preview.SetActive(false);

            if (!string.IsNullOrWhiteSpace(StickersHandler.instance.sfx_zoomOutSticker))
            {
                SoundEffectsHandler.instance.Play2DSfx(StickersHandler.instance.sfx_zoomOutSticker);
            }
        }
    }

    public void SetStickerPosition(Vector2 pos)
    {
        // Same shift as in ShowPreview. The reveal sets this before EndPreview so the zoom-out
        // lands on the sticker's grid slot.
        initialPos = pos - new Vector2(canvasScaler.referenceResolution.x / 2f, canvasScaler.referenceResolution.y / 2f);
    }

    public void ShowNewSticker()
    {
        // Unlike ShowPreview, this skips the running-zoom check and starts from the centre, so
        // only the fade and the scale animate on the way in.
        showing = true;
        initialPos = Vector2.zero;
        previewShotimeCounter = 0f;
        onPreview = true;
        bg_preview.gameObject.SetActive(true);
        img_preview.gameObject.SetActive(true);
        textContainer.SetActive(true);
        txt_preview.SetActive(true);
    }
}
