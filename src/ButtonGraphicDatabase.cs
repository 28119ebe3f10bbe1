/*
 * Keeps one persistent table of controller button sprites, sprite sequences and keyboard prompt
 * prefabs, and switches every registered on-screen prompt when the active input device changes.
 * CreateGraphicsDatabase fills the tables from the inspector fields once, in the Awake of the
 * first instance. Prompts register through AddAssignmentGraphic, and Update polls InputBuffer each
 * frame; a switch calls ReassignGraphics and sets cursor visibility and lock. Lookups return null
 * for keyboard or mouse so callers fall back to the keyboard prefabs. Those start as null entries
 * and are filled through SetKeyboardImage, while CleanGraphicsList runs on a timer to drop
 * destroyed prompts.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class ButtonGraphicDatabase : MonoBehaviour
{
	/// <summary>
	/// The first instance becomes the shared one and survives scene loads. A later copy destroys
	/// its own GameObject, so only one set of tables is built.
	/// </summary>
	private void Awake()
	{
		if (ButtonGraphicDatabase.instance == null)
		{
			ButtonGraphicDatabase.instance = this;
			global::UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			this.CreateGraphicsDatabase();
		}
		else
		{
			global::UnityEngine.Object.Destroy(base.gameObject);
		}
		// The list is created after the singleton check, so it starts empty on every Awake.
		// Prompts can only register after this has run.
		this.assignmentList = new List<ButtonGraphicAssignment>();
		// CleanGraphicsList is named by string; it first runs 30 seconds after Awake and then
		// every 10 seconds.
		base.InvokeRepeating("CleanGraphicsList", 30f, 10f);
	}

	private void Update()
	{
		// Without an InputBuffer no device detection happens, and controllerChanged keeps its last
		// value.
		if (InputBuffer.instance != null)
		{
			// controllerChanged is true only for the frame in which a switch was detected, so
			// anything reading it must do so in that frame.
			this.controllerChanged = false;
			this.controllerCheck = InputBuffer.instance.GetInputMethod();
			// Mouse input never counts as a switch. Moving the mouse keeps whichever keyboard or
			// joystick prompts are already shown.
			if (this.controllerCheck != this.currentControllerUsed && this.controllerCheck != ControllerType.Mouse)
			{
				this.currentControllerUsed = this.controllerCheck;
				this.ReassignGraphics();
				this.controllerChanged = true;
				// Joystick hides and locks the cursor, and keyboard shows and frees it. Any other
				// device type changes only the graphics.
				if (this.currentControllerUsed == ControllerType.Joystick)
				{
					Cursor.visible = false;
					Cursor.lockState = CursorLockMode.Locked;
				}
				else if (this.currentControllerUsed == ControllerType.Keyboard)
				{
					Cursor.visible = true;
					Cursor.lockState = CursorLockMode.None;
				}
			}
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each button can be listed only once per table.
	/// Only thumbstick buttons get sprite sequences; pad, face, shoulder, generic and UI buttons
	/// have a single sprite.
	/// </summary>
	private void CreateGraphicsDatabase()
	{
		this.controllerGraphics = new Dictionary<ControllerButtons, Sprite>();
		this.controllerGraphicsSequences = new Dictionary<ControllerButtons, Sprite[]>();
		this.controllerGraphics.Add(ControllerButtons.leftThumbStick, this.leftThumbStick);
		this.controllerGraphics.Add(ControllerButtons.leftThumbStick_up, this.leftThumbStick_up);
		this.controllerGraphicsSequences.Add(ControllerButtons.leftThumbStick_up, this.leftThumgStick_up_sequence);
		this.controllerGraphics.Add(ControllerButtons.leftThumbStick_down, this.leftThumbStick_down);
		this.controllerGraphicsSequences.Add(ControllerButtons.leftThumbStick_down, this.leftThumgStick_down_sequence);
		this.controllerGraphics.Add(ControllerButtons.leftThumbStick_left, this.leftThumbStick_left);
		this.controllerGraphicsSequences.Add(ControllerButtons.leftThumbStick_left, this.leftThumgStick_left_sequence);
		this.controllerGraphics.Add(ControllerButtons.leftThumbStick_right, this.leftThumbStick_right);
		this.controllerGraphicsSequences.Add(ControllerButtons.leftThumbStick_right, this.leftThumgStick_right_sequence);
		// The plain stick key gets the combined left-right sequence; its single sprite was added
		// at the top.
		this.controllerGraphicsSequences.Add(ControllerButtons.leftThumbStick, this.leftThumgStick_leftright_sequence);
		this.controllerGraphics.Add(ControllerButtons.leftThumbStick_click, this.leftThumbStick_click);
		this.controllerGraphicsSequences.Add(ControllerButtons.leftThumbStick_click, this.leftThumgStick_click_sequence);
		this.controllerGraphics.Add(ControllerButtons.rightThumbStick, this.rightThumbStick);
		this.controllerGraphics.Add(ControllerButtons.rightThumbStick_up, this.rightThumbStick_up);
		this.controllerGraphicsSequences.Add(ControllerButtons.rightThumbStick_up, this.rightThumgStick_up_sequence);
		this.controllerGraphics.Add(ControllerButtons.rightThumbStick_down, this.rightThumbStick_down);
		this.controllerGraphicsSequences.Add(ControllerButtons.rightThumbStick_down, this.rightThumgStick_down_sequence);
		this.controllerGraphics.Add(ControllerButtons.rightThumbStick_left, this.rightThumbStick_left);
		this.controllerGraphicsSequences.Add(ControllerButtons.rightThumbStick_left, this.rightThumgStick_left_sequence);
		this.controllerGraphics.Add(ControllerButtons.rightThumbStick_right, this.rightThumbStick_right);
		this.controllerGraphicsSequences.Add(ControllerButtons.rightThumbStick_right, this.rightThumgStick_right_sequence);
		this.controllerGraphicsSequences.Add(ControllerButtons.rightThumbStick, this.rightThumgStick_leftright_sequence);
		this.controllerGraphics.Add(ControllerButtons.rightThumbStick_click, this.rightThumbStick_click);
		this.controllerGraphicsSequences.Add(ControllerButtons.rightThumbStick_click, this.rightThumgStick_click_sequence);
		this.controllerGraphics.Add(ControllerButtons.directionalPad, this.directionalPad);
		this.controllerGraphics.Add(ControllerButtons.directionalPad_up, this.directionalPad_up);
		this.controllerGraphics.Add(ControllerButtons.directionalPad_down, this.directionalPad_down);
		this.controllerGraphics.Add(ControllerButtons.directionalPad_left, this.directionalPad_left);
		this.controllerGraphics.Add(ControllerButtons.directionalPad_right, this.directionalPad_right);
		this.controllerGraphics.Add(ControllerButtons.button_up, this.button_up);
		this.controllerGraphics.Add(ControllerButtons.button_down, this.button_down);
		this.controllerGraphics.Add(ControllerButtons.button_left, this.button_left);
		this.controllerGraphics.Add(ControllerButtons.button_right, this.button_right);
		this.controllerGraphics.Add(ControllerButtons.button_start, this.button_start);
		this.controllerGraphics.Add(ControllerButtons.button_select, this.button_select);
		this.controllerGraphics.Add(ControllerButtons.sholder_leftButton, this.sholder_leftButton);
		this.controllerGraphics.Add(ControllerButtons.sholder_leftTrigger, this.sholder_leftTrigger);
		this.controllerGraphics.Add(ControllerButtons.sholder_rightButton, this.sholder_rightButton);
		this.controllerGraphics.Add(ControllerButtons.sholder_rightTrigger, this.sholder_rightTrigger);
		this.controllerGraphics.Add(ControllerButtons.button_confirm, this.button_confirm);
		this.controllerGraphics.Add(ControllerButtons.button_cancel, this.button_cancel);
		this.controllerGraphics.Add(ControllerButtons.ui_button_confirm, this.ui_button_confirm);
		this.controllerGraphics.Add(ControllerButtons.ui_button_cancel, this.ui_button_cancel);
		this.controllerGraphics.Add(ControllerButtons.ui_button_camp, this.ui_button_camp);
		this.controllerGraphics.Add(ControllerButtons.ui_button_equip, this.ui_button_equip);
		this.controllerGraphics.Add(ControllerButtons.ui_button_pet, this.ui_button_pet);
		this.controllerGraphics.Add(ControllerButtons.ui_button_vanUpgrade, this.ui_button_vanUpgrade);
		// Every keyboard key is registered with null so later lookups find it, and the real
		// prefabs arrive through SetKeyboardImage. With keyboardAvailable false this table is
		// never created.
		if (this.keyboardAvailable)
		{
			this.keyboardGraphics = new Dictionary<ControllerButtons, RectTransform>();
			this.keyboardGraphics.Add(ControllerButtons.leftThumbStick, null);
			this.keyboardGraphics.Add(ControllerButtons.leftThumbStick_up, null);
			this.keyboardGraphics.Add(ControllerButtons.leftThumbStick_down, null);
			this.keyboardGraphics.Add(ControllerButtons.leftThumbStick_left, null);
			this.keyboardGraphics.Add(ControllerButtons.leftThumbStick_right, null);
			this.keyboardGraphics.Add(ControllerButtons.leftThumbStick_click, null);
			this.keyboardGraphics.Add(ControllerButtons.rightThumbStick, null);
			this.keyboardGraphics.Add(ControllerButtons.rightThumbStick_up, null);
			this.keyboardGraphics.Add(ControllerButtons.rightThumbStick_down, null);
			this.keyboardGraphics.Add(ControllerButtons.rightThumbStick_left, null);
			this.keyboardGraphics.Add(ControllerButtons.rightThumbStick_right, null);
			this.keyboardGraphics.Add(ControllerButtons.rightThumbStick_click, null);
			this.keyboardGraphics.Add(ControllerButtons.directionalPad, null);
			this.keyboardGraphics.Add(ControllerButtons.directionalPad_up, null);
			this.keyboardGraphics.Add(ControllerButtons.directionalPad_down, null);
			this.keyboardGraphics.Add(ControllerButtons.directionalPad_left, null);
			this.keyboardGraphics.Add(ControllerButtons.directionalPad_right, null);
			this.keyboardGraphics.Add(ControllerButtons.button_up, null);
			this.keyboardGraphics.Add(ControllerButtons.button_down, null);
			this.keyboardGraphics.Add(ControllerButtons.button_left, null);
			this.keyboardGraphics.Add(ControllerButtons.button_right, null);
			this.keyboardGraphics.Add(ControllerButtons.button_start, null);
			this.keyboardGraphics.Add(ControllerButtons.button_select, null);
			this.keyboardGraphics.Add(ControllerButtons.sholder_leftButton, null);
			this.keyboardGraphics.Add(ControllerButtons.sholder_leftTrigger, null);
			this.keyboardGraphics.Add(ControllerButtons.sholder_rightButton, null);
			this.keyboardGraphics.Add(ControllerButtons.sholder_rightTrigger, null);
			this.keyboardGraphics.Add(ControllerButtons.button_confirm, null);
			this.keyboardGraphics.Add(ControllerButtons.button_cancel, null);
			this.keyboardGraphics.Add(ControllerButtons.ui_button_confirm, null);
			this.keyboardGraphics.Add(ControllerButtons.ui_button_cancel, null);
			this.keyboardGraphics.Add(ControllerButtons.ui_button_camp, null);
			this.keyboardGraphics.Add(ControllerButtons.ui_button_equip, null);
			this.keyboardGraphics.Add(ControllerButtons.ui_button_pet, null);
			this.keyboardGraphics.Add(ControllerButtons.ui_button_vanUpgrade, null);
		}
	}

	public Sprite GetButton(ControllerButtons button)
	{
		// none and all have no graphic of their own and return null.
		if (button != ControllerButtons.none && button != ControllerButtons.all)
		{
			// Returning null for keyboard or mouse is what sends ButtonGraphicAssignment.SetImage
			// into its keyboard fallback.
			if (this.currentControllerUsed == ControllerType.Keyboard || this.currentControllerUsed == ControllerType.Mouse)
			{
				return null;
			}
			// The indexer throws KeyNotFoundException for any button not added in
			// CreateGraphicsDatabase.
			return this.controllerGraphics[button];
		}
		else
		{
			return null;
		}
	}

	public Sprite[] GetButtonSequence(ControllerButtons button)
	{
		if (button != ControllerButtons.none && button != ControllerButtons.all)
		{
			if (this.currentControllerUsed == ControllerType.Keyboard || this.currentControllerUsed == ControllerType.Mouse)
			{
				return null;
			}
			// Only the twelve thumbstick keys have sequences. Asking for any other button here
			// throws KeyNotFoundException.
			return this.controllerGraphicsSequences[button];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Unlike GetButton, this ignores the current device. It returns null until a prefab has been
	/// set for the button, and it needs keyboardAvailable, since otherwise the table is null.
	/// </summary>
	public RectTransform GetKeyboard(ControllerButtons button)
	{
		if (button != ControllerButtons.none && button != ControllerButtons.all)
		{
			return this.keyboardGraphics[button];
		}
		return null;
	}

	public void SetKeyboardImage(ControllerButtons button, RectTransform rectTransform)
	{
		// The indexer assignment replaces an entry or adds a new key, so this works for any button
		// once the keyboard table exists.
		this.keyboardGraphics[button] = rectTransform;
	}

	public void AddAssignmentGraphic(ButtonGraphicAssignment assignment)
	{
		// Duplicates are not checked, so a prompt added twice is updated twice.
		this.assignmentList.Add(assignment);
	}

	public void ReassignGraphics()
	{
		for (int i = 0; i < this.assignmentList.Count; i++)
		{
			// Destroyed prompts compare equal to null under Unity's overloaded ==, so they are
			// skipped. Prompts set to none are left untouched.
			if (!(this.assignmentList[i] == null) && this.assignmentList[i].button != ControllerButtons.none)
			{
				// Keyboard or mouse rebuilds each prompt from its keyboard prefab. Any other
				// device swaps in the controller sprite, which also destroys a keyboard prefab
				// child left over from before.
				if (this.currentControllerUsed == ControllerType.Keyboard || this.currentControllerUsed == ControllerType.Mouse)
				{
					this.assignmentList[i].ReassignKeyboardImage();
				}
				else
				{
					this.assignmentList[i].ReassignImage(this.controllerGraphics[this.assignmentList[i].button]);
				}
			}
		}
	}

	public void CleanGraphicsList()
	{
		for (int i = 0; i < this.assignmentList.Count; i++)
		{
			// A prompt whose object was destroyed compares equal to null, which is how stale
			// entries are found.
			if (this.assignmentList[i] == null)
			{
				this.assignmentList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Set by the first instance's Awake. ButtonGraphicAssignment reads it without checking for
	/// null.
	/// </summary>
	public static ButtonGraphicDatabase instance;

	/// <summary>
	/// This sprite goes on a prompt's Image while a keyboard prefab child is shown over it.
	/// </summary>
	public Sprite clearSprite;

	[Header("Directions")]
	public Sprite leftThumbStick;

	public Sprite leftThumbStick_up;

	public Sprite[] leftThumgStick_up_sequence;

	public Sprite leftThumbStick_down;

	public Sprite[] leftThumgStick_down_sequence;

	public Sprite leftThumbStick_left;

	public Sprite[] leftThumgStick_left_sequence;

	public Sprite leftThumbStick_right;

	public Sprite[] leftThumgStick_right_sequence;

	public Sprite[] leftThumgStick_leftright_sequence;

	public Sprite leftThumbStick_click;

	public Sprite[] leftThumgStick_click_sequence;

	public Sprite rightThumbStick;

	public Sprite rightThumbStick_up;

	public Sprite[] rightThumgStick_up_sequence;

	public Sprite rightThumbStick_down;

	public Sprite[] rightThumgStick_down_sequence;

	public Sprite rightThumbStick_left;

	public Sprite[] rightThumgStick_left_sequence;

	public Sprite rightThumbStick_right;

	public Sprite[] rightThumgStick_right_sequence;

	public Sprite[] rightThumgStick_leftright_sequence;

	public Sprite rightThumbStick_click;

	public Sprite[] rightThumgStick_click_sequence;

	public Sprite directionalPad;

	public Sprite directionalPad_up;

	public Sprite directionalPad_down;

	public Sprite directionalPad_left;

	public Sprite directionalPad_right;

	[Header("Buttons")]
	public Sprite button_up;

	public Sprite button_down;

	public Sprite button_left;

	public Sprite button_right;

	public Sprite button_start;

	public Sprite button_select;

	[Header("Sholders")]
	public Sprite sholder_leftButton;

	public Sprite sholder_leftTrigger;

	public Sprite sholder_rightButton;

	public Sprite sholder_rightTrigger;

	[Header("Generic")]
	public Sprite button_confirm;

	public Sprite button_cancel;

	[Header("UI")]
	public Sprite ui_button_confirm;

	public Sprite ui_button_cancel;

	public Sprite ui_button_camp;

	public Sprite ui_button_equip;

	public Sprite ui_button_pet;

	public Sprite ui_button_vanUpgrade;

	/// <summary>
	/// CreateGraphicsDatabase reads this to decide whether to build the keyboard table.
	/// ButtonGraphicAssignment reads it before using keyboard prefabs.
	/// </summary>
	public bool keyboardAvailable = true;

	/// <summary>
	/// Filled once from the sprite fields, so replacing a field afterwards does not change the
	/// table.
	/// </summary>
	public Dictionary<ControllerButtons, Sprite> controllerGraphics;

	public Dictionary<ControllerButtons, Sprite[]> controllerGraphicsSequences;

	public Dictionary<ControllerButtons, RectTransform> keyboardGraphics;

	public List<ButtonGraphicAssignment> assignmentList;

	/// <summary>
	/// Scratch copy of the device InputBuffer reported this frame, compared against
	/// currentControllerUsed.
	/// </summary>
	private ControllerType controllerCheck;

	[HideInInspector]
	public ControllerType currentControllerUsed = ControllerType.Joystick;

	public bool controllerChanged;
}
