/*
 * Turns the keyboard and mouse bindings of Rewired actions into UI graphics and registers them
 * with ButtonGraphicDatabase under ControllerButtons values. KeyboardGraphics is a persistent
 * singleton: Start builds sprite lookups from the inspector arrays, then
 * PopulateButtonGraphicDatabase asks GetGraphic for each action. GetGraphic finds the bound key
 * through GetMappedKey and uses its sprite, or, lacking one, a KeyboardGenericGraphic labelled
 * with the key name. It tries the mouse only when no key is bound. Every graphic it makes is
 * parented under this object and recorded in list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Rewired;

/// <summary>
/// Prefab component for keys without a dedicated sprite. GetKeyboardKeyObject instantiates it and
/// writes the key name into txt_key.
/// </summary>
public class KeyboardGenericGraphic : MonoBehaviour {
    public RectTransform rectTransform;
    public Text txt_key;

    public void SetKey(string key) {
        txt_key.text = key;
    }
}

/// <summary>
/// Inspector pair linking a KeyCode to its sprite. BuildDictionary turns the array of these into
/// dictionary_keyboardKeys.
/// </summary>
[System.Serializable]
public class KeyboardKeyGraphic {
    public KeyCode key;
    public Sprite graphic;
}

/// <summary>
/// Inspector pair for a mouse button, looked up with the elementIndex that GetMappedMouseButton
/// returns.
/// </summary>
[System.Serializable]
public class MouseButtonGraphic {
    public int mouseButton;
    public Sprite graphic;
}

public class KeyboardGraphics : MonoBehaviour {
    public static KeyboardGraphics instance;

    public KeyboardGenericGraphic genericKey;
    /// <summary>
    /// Template copied for every key or mouse button that has a sprite.
    /// </summary>
    public Image instancedImage;

    public KeyboardKeyGraphic[] specificKeys;
    public MouseButtonGraphic[] mouseButtons;

    private Dictionary<KeyCode, Sprite> dictionary_keyboardKeys;
    private Dictionary<int, Sprite> dictionary_mouseButtons;
    /// <summary>
    /// Collects every RectTransform that GetGraphic hands out. Nothing in this class removes
    /// entries.
    /// </summary>
    private List<RectTransform> list;

    void Start() {
        // Only the first instance persists. A duplicate destroys itself and returns before the
        // lines below.
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
            return;
        }
        // Must follow BuildDictionary, because GetGraphic reads both dictionaries and adds to
        // list.
        BuildDictionary();
        PopulateButtonGraphicDatabase();
    }

    private void BuildDictionary() {
        dictionary_keyboardKeys = new Dictionary<KeyCode, Sprite>();
        for(int i = 0; i < specificKeys.Length; i++) {
            // Dictionary.Add throws on a repeated key, so two entries for one KeyCode or mouse
            // button abort the build before list is created.
            dictionary_keyboardKeys.Add(specificKeys[i].key, specificKeys[i].graphic);
        }

        dictionary_mouseButtons = new Dictionary<int, Sprite>();
        for (int i = 0; i < mouseButtons.Length; i++) {
            dictionary_mouseButtons.Add(mouseButtons[i].mouseButton, mouseButtons[i].graphic);
        }

        list = new List<RectTransform>();
    }
    
    /// <summary>
    /// Each call builds new graphics, so calling it again adds more children and list entries. The
    /// left stick and d-pad share the Vertical and Horizontal actions, split by pole. When an
    /// action has no usable binding, GetGraphic's null is passed on as the image.
    /// </summary>
    public void PopulateButtonGraphicDatabase() {
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.leftThumbStick_up, GetGraphic("Vertical", Pole.Positive));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.leftThumbStick_down, GetGraphic("Vertical", Pole.Negative));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.leftThumbStick_left, GetGraphic("Horizontal", Pole.Negative));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.leftThumbStick_right, GetGraphic("Horizontal", Pole.Positive));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.leftThumbStick_click, GetGraphic("Super Confirm 1"));

        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.rightThumbStick_up, GetGraphic("Special 1"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.rightThumbStick_down, GetGraphic("Special 2"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.rightThumbStick_left, GetGraphic("Special 3"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.rightThumbStick_right, GetGraphic("Special 3"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.rightThumbStick_click, GetGraphic("Super Confirm 2"));

        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.directionalPad_up, GetGraphic("Vertical", Pole.Positive));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.directionalPad_down, GetGraphic("Vertical", Pole.Negative));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.directionalPad_left, GetGraphic("Horizontal", Pole.Negative));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.directionalPad_right, GetGraphic("Horizontal", Pole.Positive));

        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_up, GetGraphic("Strong"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_down, GetGraphic("Confirm"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_left, GetGraphic("Basic"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_right, GetGraphic("Grab"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_start, GetGraphic("Start"));

        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.sholder_leftButton, GetGraphic("Start Wave"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.sholder_leftTrigger, GetGraphic("Defense Mode"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.sholder_rightButton, GetGraphic("Special 4"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.sholder_rightTrigger, GetGraphic("Block"));

        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_confirm, GetGraphic("Confirm"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_cancel, GetGraphic("Cancel"));

        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_confirm, GetGraphic("UISubmit"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_cancel, GetGraphic("UICancel"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_camp, GetGraphic("UI_overworld_camp"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_equip, GetGraphic("UI_overworld_equip"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_pet, GetGraphic("UI_camp_pet"));
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_vanUpgrade, GetGraphic("UI_camp_van"));
    }
 
    public KeyCode GetMappedKey(string rewiredAction, Pole pole) {
        KeyCode key = 0;
        foreach (ActionElementMap map in InputBuffer.instance.rewiredInput.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, rewiredAction, false)) {
            InputAction actionName = ReInput.mapping.GetAction(map.actionId);
            if (actionName == null)
                continue; // no matching action found
            // Maps without a key code are skipped. For an axis action, only a map whose
            // axisContribution equals pole is taken, so Horizontal with Pole.Negative yields the
            // key that pushes the axis negative. A button action takes the first keyed map.
            if (map.keyCode != KeyCode.None) {
                if (actionName.type == InputActionType.Axis) {
                    if (map.axisContribution == pole) {
                        key = map.keyCode;
                    }
                }
                else {
                    key = map.keyCode;
                }
                // Stops at the first match. With no match, key stays 0, which equals KeyCode.None,
                // so GetGraphic falls through to the mouse.
                if (key != KeyCode.None) {
                    break;
                }
            }
        }
        return key;
    }
    /// <summary>
    /// The loop has no break, so with several mouse maps the last one's elementIndex wins. A result
    /// of -1 means no mouse binding.
    /// </summary>
    public int GetMappedMouseButton(string rewiredAction) {
        int result = -1;
        foreach (ActionElementMap map in InputBuffer.instance.rewiredInput.controllers.maps.ButtonMapsWithAction(ControllerType.Mouse, rewiredAction, false)) {
            result = map.elementIndex;
        }
        return result;
    }

    /// <summary>
    /// Returns null when neither a key nor a mouse button with a sprite is found. A bound key
    /// without a sprite gets a text key object, and the mouse is then not consulted.
    /// </summary>
    public RectTransform GetGraphic(string action, Pole pole = Pole.Positive) {
        KeyCode key = GetMappedKey(action, pole);
        int mouseButton = -1;
        RectTransform rectTransform = null;
        Sprite sprite = null;

        if (key != KeyCode.None) {
            sprite = GetKeyboardKeyGraphic(key);
            if (sprite == null) {
                rectTransform = GetKeyboardKeyObject(key);
            }
        }
        else {
            mouseButton = GetMappedMouseButton(action);
            if (mouseButton != -1) {
                sprite = GetMouseButtonGraphic(mouseButton);
            }
        }
        // A sprite from either path is wrapped in a fresh copy of instancedImage.
        if (sprite != null) {
            Image image = Instantiate(instancedImage);
            image.sprite = sprite;
            rectTransform = image.rectTransform;
        }
        if (rectTransform != null) {
            // Parenting under this persistent object carries the graphic across scene loads. The
            // object also takes the action as its name.
            rectTransform.SetParent(transform);
            list.Add(rectTransform);
            rectTransform.gameObject.name = action;
        }
        return rectTransform;
    }
    public Sprite GetKeyboardKeyGraphic(KeyCode key) {
        if(dictionary_keyboardKeys.ContainsKey(key)) {
            return dictionary_keyboardKeys[key];
        }

        return null;
    }
    public RectTransform GetKeyboardKeyObject(KeyCode key) {
        // Creates a new object on every call, even for a key seen before.
        KeyboardGenericGraphic generic = Instantiate(genericKey);
        string thisKey = key.ToString();
        // Strips the Alpha prefix of number-row keys, so KeyCode.Alpha1 prints as Alpha1 and is
        // shown as 1.
        if (thisKey.IndexOf("Alpha") >= 0) {
            thisKey = thisKey.Remove(0, 5);
        }
        generic.SetKey(thisKey);
        return generic.rectTransform;
    }
    /// <summary>
    /// Returns null for a button index with no sprite, which GetGraphic treats as having no
    /// graphic.
    /// </summary>
    public Sprite GetMouseButtonGraphic(int mouseButton) {
        if (dictionary_mouseButtons.ContainsKey(mouseButton)) {
            return dictionary_mouseButtons[mouseButton];
        }

        return null;
    }
}
