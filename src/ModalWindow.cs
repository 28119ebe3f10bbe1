/*
 * Drives one modal dialog's widgets and its closing animation. Setters fill the title, message,
 * image or spawned prefab, icon, keyboard variant and up to two buttons. The image, prefab and
 * keyboard-variant setters hide the message when its text is blank. ExitScreen starts a
 * fade-and-squash that Update runs on unscaled time, after which the object destroys itself. When
 * a keyboard is available, Update also swaps the picture and the keyboard variant to match the
 * controller last used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Rewired;

public class ModalWindow : MonoBehaviour
{
    /// <summary>
    /// Closing duration in unscaled seconds; ExitEffect also divides by it to get animation
    /// progress.
    /// </summary>
    public float exitTime = 0.2f;
    private EaseTransition ease = EaseTransition.SineEaseIn;

    public Image img_bg;
    public GameObject container_modal;
    /// <summary>
    /// Starting colour of the background fade, which ends at fully transparent.
    /// </summary>
    public Color img_bg_color;

    public Image img_title;
    public Text txt_title;
    public Text txt_secondTitle;
    public Text modalMsg;
    public Image img_modal;
    public GameObject iconContainer;
    public Image img_icon;
    public GameObject keyboardVarianceContainer;
    /// <summary>
    /// Set by SetKeyboardVariance; Update replaces the picture with the keyboard container only
    /// once this exists.
    /// </summary>
    private GameObject keyboardVariance;
    public Button btn1;
    public Text txt_btn1;
    public Button btn2;
    public Text txt_btn2;

    private float exitTimeCounter;
    private bool exitPause;

    private void OnEnable()
    {
        // Reset so a re-enabled window does not resume a half-finished close.
        exitTimeCounter = 0;
        exitPause = false;
        LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
    }

    private void Update()
    {
        if (exitPause)
        {
            ExitEffect();
            // With exitTime 0.2 at 60 fps, the counter passes 0.2 after roughly 12 to 13 frames of
            // animation.
            if (exitTimeCounter > exitTime)
            {
                exitTimeCounter = 0;
                exitPause = false;
                Destroy(gameObject);
            }
        }

        if (ButtonGraphicDatabase.instance.keyboardAvailable)
        {
            // A joystick brings the picture back and hides the keyboard variant; any other
            // controller hides the picture in favour of the variant.
            if (ButtonGraphicDatabase.instance.currentControllerUsed == ControllerType.Joystick)
            {
                // The image is shown only if it has a sprite or a spawned prefab under it, so an
                // empty image stays hidden.
                if(img_modal.sprite != null || img_modal.transform.childCount > 0)
                {
                    img_modal.gameObject.SetActive(true);
                }
                if (keyboardVarianceContainer != null)
                {
                    keyboardVarianceContainer.gameObject.SetActive(false);
                }
            }
            else
            {
                if (keyboardVariance != null)
                {
                    img_modal.gameObject.SetActive(false);
                    keyboardVarianceContainer.gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetTitle(string title)
    {
        txt_title.text = TextDatabase.GetText(title);

        if (img_title != null)
        {
            img_title.gameObject.SetActive(true);
        }
    }

    public void SetSecondTitle(string title)
    {
        txt_secondTitle.text = TextDatabase.GetText(title);
        txt_secondTitle.gameObject.SetActive(true);

        if (img_title != null)
        {
            img_title.gameObject.SetActive(true);
        }
    }

    public void SetMessage(string msg)
    {
        modalMsg.text = TextDatabase.GetText(msg);
        modalMsg.gameObject.SetActive(true);
    }

    public void SetImage(Sprite img)
    {
        img_modal.sprite = img;
        // The image takes the sprite's own pixel size.
        img_modal.SetNativeSize();
        img_modal.gameObject.SetActive(true);

        // SetMessage reactivates the message, so calling it after this setter shows the text again
        // even if it was hidden here.
        if (string.IsNullOrWhiteSpace(modalMsg.text))
        {
            modalMsg.gameObject.SetActive(false);
        }
    }

    public void SetIcon(Sprite icon)
    {
        img_icon.sprite = icon;
        img_icon.SetNativeSize();
        img_icon.gameObject.SetActive(true);
        iconContainer.SetActive(true);
    }

    public void SetGameObject(GameObject gameObject)
    {
        GameObject go = Instantiate(gameObject);
        // Parenting under the image makes childCount non-zero, which Update uses to keep the image
        // visible.
        go.transform.SetParent(img_modal.transform);
        go.transform.localScale = Vector3.one;
        // The prefab needs a RectTransform, since its anchored position is set to the parent's
        // centre.
        go.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        img_modal.gameObject.SetActive(true);
        if (string.IsNullOrWhiteSpace(modalMsg.text))
        {
            modalMsg.gameObject.SetActive(false);
        }
    }


    public void SetKeyboardVariance(GameObject gameObject)
    {
        GameObject go = Instantiate(gameObject);
        go.transform.SetParent(keyboardVarianceContainer.transform);
        go.transform.localScale = Vector3.one;
        go.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        // Storing the instance lets Update know a keyboard variant exists.
        keyboardVariance = go;
        if (string.IsNullOrWhiteSpace(modalMsg.text))
        {
            modalMsg.gameObject.SetActive(false);
        }
    }

    public void SetOption1Text(string txt)
    {
        txt_btn1.text = txt;
    }

    public void SetOption2Text(string txt)
    {
        txt_btn2.text = txt;
    }

    public void SetButtonCount(int buttons)
    {
        // Counts other than 1 or 2 leave both buttons as they were.
        switch(buttons)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }
    }

    public void SetButton1Action(UnityAction call)
    {
        // AddListener accumulates, so each call adds one more listener alongside earlier ones.
        btn1.onClick.AddListener(call);
    }

    public void SetButton2Action(UnityAction call)
    {
        btn2.onClick.AddListener(call);
    }

    public void UnpauseRealtime()
    {
        GeneralGameController.instance.RealTimePause(false);
    }

    public void ExitScreen()
    {
        // Only raises the flag; Update performs the animation and the destruction.
        exitPause = true;        
    }

    public void ExitEffect()
    {
        exitTimeCounter += Time.unscaledDeltaTime;

        // Example: 0.1 s into a 0.2 s close gives 0.5 before easing. The last frame can exceed 1,
        // but Color.Lerp and Vector3.Lerp clamp it.
        float ease = (exitTimeCounter / exitTime);
        ease = Easing.Ease(ease, this.ease);

        img_bg.color = Color.Lerp(img_bg_color, Color.clear, ease);
        // Height shrinks to zero while width and depth stay at 1.
        container_modal.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), ease);
    }
}
