/*
 * Shows an in-world interaction prompt with an icon and text, optionally following a GameObject,
 * and for hold-to-confirm buttons fills a radial image while the input is held. Update reads
 * UIButtonSubmitOnInput each frame and either advances Fill or resets the fill. Fill starts an
 * FMOD sound on the first frame of a hold, and ResetFill stops it and frees the pinned handle.
 * SetEnabled and OnDisable both go through ResetFill, so a disabled prompt drops any partial fill.
 */
using System.Runtime.InteropServices;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class UIIngameButtons : MonoBehaviour
{
    public Button button;
    public RectTransform layoutRectTransform;
    public float fillTime = .8f;
    public bool disableInputOnDisable = true;
    public Image img_btn;
    public Text txt_interact;
    GameObject objectToFollow;
    float upDistance;
    bool active = true;
    string interactText;
    Sprite buttonImage;

    public float fillAmount { get; set; }

    public bool filled { get; set; }

    public bool attemtPress { get; set; }

    public bool fillButton = false;

    public UIButtonSubmitOnInput inputButton;
    public Image fill_bg;
    [EventRef]
    public string sfx_filling = "";
    float fillTimeCounter = 0;
    FMOD.Studio.EventInstance fmodInstance;
    GCHandle fillingHandle;
    // Update is called once per frame
    void Update()
    {
        // Follows the target every frame; for example, upDistance 2 keeps the prompt 2 units above
        // the target's position.
        if (objectToFollow != null)
        {
            transform.position = objectToFollow.transform.position + (Vector3.up * upDistance);
        }

        // Cleared each frame so attemtPress is true only in the frame a tap is seen.
        attemtPress = false;

        if (active)
        {
            if (fillButton)
            {
                if (inputButton.holding)
                {
                    attemtPress = false;
                    Fill();
                    return;
                }

                // Releasing the hold before fillAmount reaches 1 discards all progress, and this
                // reset runs on every frame the input is not held.
                fillAmount = 0;
                fillTimeCounter = 0;
                filled = false;
                fill_bg.fillAmount = 0;
                fmodInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
                fmodInstance.release();
                fmodInstance.clearHandle();
                if (fillingHandle.IsAllocated) fillingHandle.Free();
                return;
            }
        }
        else
        {
            if (fillButton)
            {
                if (inputButton.tap)
                {
                    attemtPress = true;
                }
            }
        }

    }

    void Fill()
    {
        // A zero counter marks the first frame of a hold, so the sound is created once per hold;
        // ResetFill sets the counter back to zero.
        if (fillTimeCounter == 0)
        {
            if (!string.IsNullOrWhiteSpace(sfx_filling))
            {
                fmodInstance = RuntimeManager.CreateInstance(sfx_filling);
                // The event path string is pinned and its address is handed to FMOD as user data;
                // the handle is kept so ResetFill can free it.
                GCHandle obj = GCHandle.Alloc(sfx_filling, GCHandleType.Pinned);
                fillingHandle = obj;
                fmodInstance.setUserData((System.IntPtr)obj);
                fmodInstance.start();
            }
        }

        // Unscaled time keeps the fill running while the game is paused. With fillTime 0.8,
        // holding for 0.4 s gives 0.5, and from 0.8 s on the value is clamped to 1.
        fillTimeCounter += Time.unscaledDeltaTime;
        fillAmount = fillTimeCounter / fillTime;
        fillAmount = fillAmount > 1 ? 1 : fillAmount;
        fill_bg.fillAmount = fillAmount;

        if (fillAmount >= 1)
        {
            // filled is not set back to false here; only the reset paths clear it.
            filled = true;
        }
    }

    public void ResetFill()
    {
        fillAmount = 0;
        fillTimeCounter = 0;
        filled = false;
        if (fill_bg != null)
        {
            fill_bg.fillAmount = 0;
        }
        fmodInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        fmodInstance.release();
        fmodInstance.clearHandle();
        // IsAllocated lets ResetFill run repeatedly, even when no hold is in progress, without
        // freeing the handle twice.
        if (fillingHandle.IsAllocated) fillingHandle.Free();
    }

    public void SetEnabled(bool enabled = true)
    {
        if (enabled)
        {
            button.interactable = true;
            if (disableInputOnDisable)
            {
                inputButton.enabled = true;
            }
            active = true;
        }
        else
        {
            button.interactable = false;

            if (disableInputOnDisable)
            {
                inputButton.enabled = false;
                // Disabling resets the fill only when input is also turned off; enabling leaves
                // the fill state untouched.
                ResetFill();
            }
            active = false;
        }
    }

    private void OnDisable()
    {
        ResetFill();
    }

    public void SetInteraction(string interactText, ControllerButtons button, bool sequence = false)
    {
        this.interactText = interactText;

        if (button != ControllerButtons.none)
        {
            if (!sequence)
            {
                buttonImage = ButtonGraphicDatabase.instance.GetButton(button);
            }
            else
            {
                // Adds a new UiSimpleImageSequece on each call with sequence true, cycling the
                // database's sprite sequence every 16 frames in a loop; buttonImage keeps whatever
                // it held before.
                UiSimpleImageSequece uiSimpleImageSequece = img_btn.gameObject.AddComponent(typeof(UiSimpleImageSequece)) as UiSimpleImageSequece;
                uiSimpleImageSequece.framesPerSprite = 16;
                uiSimpleImageSequece.sprites = ButtonGraphicDatabase.instance.GetButtonSequence(button);
                uiSimpleImageSequece.loop = true;
            }
        }

        if (img_btn != null)
        {
            img_btn.sprite = buttonImage;
            ButtonGraphicAssignment btnGA = img_btn.GetComponent<ButtonGraphicAssignment>();
            if (btnGA != null)
            {
                btnGA.button = button;
                // The keyboard image is swapped in only when a keyboard is available and the
                // current controller is the keyboard or the mouse.
                if (ButtonGraphicDatabase.instance.keyboardAvailable)
                {
                    if (ButtonGraphicDatabase.instance.currentControllerUsed == Rewired.ControllerType.Keyboard || ButtonGraphicDatabase.instance.currentControllerUsed == Rewired.ControllerType.Mouse)
                    {
                        btnGA.ReassignKeyboardImage();
                    }
                }
            }

            if (button == ControllerButtons.none)
            {
                img_btn.gameObject.SetActive(false);
            }
            else
            {
                img_btn.gameObject.SetActive(true);
            }
        }
        txt_interact.text = interactText;
        // Rebuilds the layout in the same frame so the prompt resizes to the new text before it is
        // drawn.
        LayoutRebuilder.ForceRebuildLayoutImmediate(layoutRectTransform);
    }

    public void SetFollow(GameObject gameObject, float distance)
    {
        objectToFollow = gameObject;
        upDistance = distance;
    }
}
