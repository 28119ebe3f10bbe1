/*
 * Turns controller state into per-frame CommandInput records and keeps a short history of them,
 * for one player or several. Awake sets up a persistent singleton and, when numPlayers is above 1,
 * creates one Rewired player, current input, run-length buffer, per-frame buffer and RawInputs per
 * player. Each Update reads sticks and actions through Rewired and sorts the left stick into one
 * of eight directions or Neutral. It maps actions to CommandButtons, applies the optional
 * simplified remapping, publishes the result in currentInput and the per-player and combined
 * fields, and passes it to AddCommand, which merges repeats by counting frames. The class also
 * clears the buffers, draws a debug overlay of one buffer and routes controller vibration by
 * player.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class InputBuffer : MonoBehaviour
{

    /// <summary>
    /// Shared instance set by the first Awake; any later copy re-enables this one and destroys
    /// itself.
    /// </summary>
    public static InputBuffer instance;

    /// <summary>
    /// When true, a d-pad pushed past the 0.3 dead zone replaces the left-stick direction in
    /// ManageRawCommands; the Rewired builders do not read it.
    /// </summary>
    public bool DPadAsDirections;

    /// <summary>
    /// Turns on the OnGUI overlay that lists one run-length buffer, chosen by numPlayers and
    /// showBufferPlayerIndex.
    /// </summary>
    public bool showBuffer;
    /// <summary>
    /// Turns on the remapping at the end of both ManageRewiredInput overloads: a cardinal direction
    /// plus a Confirm press becomes a right-stick command, and Block plus Confirm becomes an RB
    /// tap.
    /// </summary>
    public bool simplifiedInputs;
    /// <summary>
    /// Single-player history with one entry per distinct input, newest at index 0. A repeat of
    /// index 0 raises its frames count instead of adding an entry, so 15 entries can span many more
    /// than 15 frames.
    /// </summary>
    [HideInInspector]
    public CommandInput[] buffer = new CommandInput[15];
    /// <summary>
    /// Single-player history with one entry per AddCommand call, newest at index 0, so it holds the
    /// last 15 calls whether or not they repeat.
    /// </summary>
    [HideInInspector]
    public CommandInput[] rawBuffer = new CommandInput[15];

    /// <summary>
    /// Read in Awake to decide whether the per-player lists are built, and in Update to choose the
    /// single- or multi-player path; a value of 0 or below makes Update do nothing.
    /// </summary>
    public int numPlayers = 1;

    /// <summary>
    /// Input built this frame for the single player, or for player 0 in the multi-player path; it
    /// holds the real input even while the buffers receive an empty record during a pause.
    /// </summary>
    [HideInInspector]
    public CommandInput currentInput;
    /// <summary>
    /// Left-stick angle and magnitude of the single player, taken before the simplified remapping
    /// can change the direction.
    /// </summary>
    [HideInInspector]
    public RawInputs rawinput;
    /// <summary>
    /// Scratch record shared by the builder methods and OnDisable; each of them assigns a new
    /// object before filling it, so records already stored in the buffers are not changed through
    /// it.
    /// </summary>
    CommandInput ci;

    //Rewired
    [HideInInspector]
    public Rewired.Player rewiredInput;
    /// <summary>
    /// Rewired players 0 to numPlayers - 1, filled in Awake only when numPlayers is above 1; Awake
    /// sets rewiredInput to player 0 in every case.
    /// </summary>
    public List<Rewired.Player> playerInput;

    /// <summary>
    /// Latest input per player, indexed like playerInput and replaced each frame by
    /// ManageRewiredInput(int).
    /// </summary>
    public List<CommandInput> currentInputs;
    /// <summary>
    /// Per-player run-length histories that follow the same rules as buffer.
    /// </summary>
    public List<CommandInput[]> buffers;
    /// <summary>
    /// Per-player call-by-call histories that follow the same rules as rawBuffer.
    /// </summary>
    public List<CommandInput[]> rawBuffers;

    /// <summary>
    /// Per-player raw left-stick angle and magnitude, written by ManageRewiredInput(int) from
    /// values taken before any remapping.
    /// </summary>
    [HideInInspector]
    public List<RawInputs> rawInputs;


    /// <summary>
    /// Index into buffers that OnGUI shows when numPlayers is not 1.
    /// </summary>
    public int showBufferPlayerIndex;

    /// <summary>
    /// Union of every player's held and tapped buttons for the current frame. In the single-player
    /// path it is assigned the same object as currentInput rather than a copy.
    /// </summary>
    [HideInInspector]
    public CommandInput currentCombinedInput;

    /// <summary>
    /// Runs once per created object, before Update, to settle the singleton and build the
    /// per-player state.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            // DontDestroyOnLoad keeps the first instance, and its buffers, alive across scene
            // loads.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second copy re-enables the surviving instance in case that one was disabled, then
            // removes itself.
            instance.gameObject.SetActive(true);
            // Destroy takes effect at the end of the frame, so the setup below still runs on this
            // copy.
            Destroy(gameObject);
        }

        // Player 0 is always fetched, so single-player reads and Vibrate for index 0 work even
        // without the per-player lists.
        rewiredInput = ReInput.players.GetPlayer(0);
        // The per-player lists exist only for more than one player; ClearBuffer, the multi-player
        // Update path and the per-player parts of OnDisable and Vibrate check or rely on them.
        if (numPlayers > 1)
        {
            playerInput = new List<Rewired.Player>();
            currentInputs = new List<CommandInput>();
            buffers = new List<CommandInput[]>();
            rawBuffers = new List<CommandInput[]>();
            rawInputs = new List<RawInputs>();
            for (int i = 0; i < numPlayers; i++)
            {
                playerInput.Add(ReInput.players.GetPlayer(i));

                currentInputs.Add(new CommandInput());

                // Each per-player history starts filled with empty records, so AddCommand finds a
                // non-null first entry on the first frame and goes straight to comparing.
                CommandInput[] _buffer = new CommandInput[15];
                for (int _i = 0; _i < _buffer.Length; _i++)
                {
                    _buffer[_i] = new CommandInput();
                }
                buffers.Add(_buffer);

                CommandInput[] _rawBuffer = new CommandInput[15];
                for (int _i = 0; _i < _rawBuffer.Length; _i++)
                {
                    _rawBuffer[_i] = new CommandInput();
                }
                rawBuffers.Add(_rawBuffer);

                rawInputs.Add(new RawInputs());

            }
        }
    }

    /// <summary>
    /// Resets every per-player history to empty records; when Awake built no per-player lists,
    /// buffers is unset and nothing happens, so the single-player arrays are cleared by
    /// ClearBuffers instead.
    /// </summary>
    public void ClearBuffer()
    {
        if (buffers != null)
        {
            for (int _j = 0; _j < buffers.Count; _j++)
            {
                for (int _i = 0; _i < buffers[_j].Length; _i++)
                {
                    buffers[_j][_i] = new CommandInput();
                }
            }
            // Uses rawBuffers.Count separately, relying on Awake having added one raw array for
            // each buffer.
            for (int _j = 0; _j < rawBuffers.Count; _j++)
            {
                for (int _i = 0; _i < rawBuffers[_j].Length; _i++)
                {
                    rawBuffers[_j][_i] = new CommandInput();
                }
            }
        }
    }

    /// <summary>
    /// Resets the single-player arrays to fresh empty records; after this buffer[0] is non-null, so
    /// the next AddCommand compares against it instead of seeding the array.
    /// </summary>
    public void ClearBuffers()
    {
        for (int _i = 0; _i < buffer.Length; _i++)
        {
            buffer[_i] = new CommandInput();
        }
        for (int _i = 0; _i < rawBuffer.Length; _i++)
        {
            rawBuffer[_i] = new CommandInput();
        }
    }

    /// <summary>
    /// Asks Rewired which controller type was used most recently, across all controllers rather
    /// than per player.
    /// </summary>
    public ControllerType GetInputMethod()
    {
        return ReInput.controllers.GetLastActiveControllerType();
    }

    /// <summary>
    /// Logs each keyboard binding of player 0's Horizontal action, one line per bound key with its
    /// modifiers and, for axis actions, the name of the pole it drives.
    /// </summary>
    void Test()
    {
        var maps = rewiredInput.controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, "Horizontal", false);
        foreach(ActionElementMap map in maps)
        {
            InputAction action = ReInput.mapping.GetAction(map.actionId);
            // Skips maps whose action id is not in the mapping database and keys left unassigned,
            // so only real bindings are printed.
            if (action == null) continue; // no matching action in the mapping database
            if (map.keyCode == KeyCode.None) continue; // ignore unassigned buttons

            string name = action.descriptiveName;
            string desc = map.keyCode.ToString();
            // Up to three modifiers are appended in order, each as " + " and the modifier name
            // after the key name.
            if (map.modifierKey1 != ModifierKey.None)
            {
                desc += " + " + map.modifierKey1.ToString();
            }
            if (map.modifierKey2 != ModifierKey.None)
            {
                desc += " + " + map.modifierKey2.ToString();
            }
            if (map.modifierKey3 != ModifierKey.None)
            {
                desc += " + " + map.modifierKey3.ToString();
            }
            // Axis actions are bound per pole, so the text uses the positive or negative
            // descriptive name, or falls back to the base name with " +" or " -" when that name is
            // empty.
            if (action.type == InputActionType.Axis)
            {
                if (map.axisContribution == Pole.Positive)
                {
                    name = !string.IsNullOrEmpty(action.positiveDescriptiveName) ? action.positiveDescriptiveName : action.descriptiveName + " +";
                }
                else
                {
                    name = !string.IsNullOrEmpty(action.negativeDescriptiveName) ? action.negativeDescriptiveName : action.descriptiveName + " -";
                }
            }
            Debug.Log(name + " is assigned to " + desc);
        }
    }
    /// <summary>
    /// Builds and stores one input record per player each frame; the single-player and multi-player
    /// paths write to different buffers.
    /// </summary>
    void Update()
    {
        if (numPlayers == 1)
        {
            ManageRewiredInput();
        }
        else if (numPlayers > 1)
        {
            // A fresh object each frame, so CombineInputs merges only this frame's buttons into
            // it.
            currentCombinedInput = new CommandInput();
            for (int i = 0; i < numPlayers; i++)
            {
                ManageRewiredInput(i);
            }
        }
    }

    /// <summary>
    /// Builds the single-player record from rewiredInput, publishes it and pushes it into buffer
    /// and rawBuffer.
    /// </summary>
    void ManageRewiredInput()
    {
        // A new object each frame, so records already in the buffers keep their own values.
        ci = new CommandInput();

        float x = rewiredInput.GetAxisRaw("Horizontal");
        float y = rewiredInput.GetAxisRaw("Vertical");

        // Atan2 gets x first and y second, so the angle is measured clockwise from straight up: 0
        // is Up, 90 is Right, -90 is Left and ±180 is Down. For example, x = 1, y = 0 gives 90.
        float ang = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
        // The component order does not change the length; for example, x = 0.6, y = 0.8 gives 1.
        float dist = Vector2.Distance(Vector2.zero, new Vector2(y, x));

        ci.rawDirAng = ang;
        ci.rawDirMag = dist;

        // Stays Neutral unless the magnitude exceeds 0.3; for example, x = y = 0.2 gives about
        // 0.283 and stays Neutral, and (0, 0) gives magnitude 0 even though Atan2 returns 0.
        ci.direction = CommandDirections.Neutral;
        if (dist > 0.3f)
        {
            // Eight 45-degree sectors centred on 0, 45, 90, 135, 180, -135, -90 and -45 that do
            // not overlap, so at most one assignment runs. A boundary angle goes to the sector
            // nearer Up: 67.5 gives RightUp and 112.5 gives Right. For example, x = 0.5, y = -0.5
            // gives 135, which is RightDown.
            if (ang > 67.5f && ang <= 112.5f)
            {
                ci.direction = CommandDirections.Right;
            }
            if (ang > 112.5f && ang <= 157.5f)
            {
                ci.direction = CommandDirections.RightDown;
            }
            // Down needs two ranges because the Atan2 result wraps from 180 to -180 at straight
            // down.
            if (((ang > 157.5f) && (ang <= 180)) || ((ang < -157.5) && (ang >= -180)))
            {
                ci.direction = CommandDirections.Down;
            }
            if (ang < -112.5f && ang >= -157.5)
            {
                ci.direction = CommandDirections.LeftDown;
            }
            if (ang < -67.5f && ang >= -112.5f)
            {
                ci.direction = CommandDirections.Left;
            }
            if (ang < -22.5f && ang >= -67.5f)
            {
                ci.direction = CommandDirections.LeftUp;
            }
            // Up covers -22.5 to 22.5 inclusive; the two halves together test the same range as
            // one check.
            if (((ang >= -22.5) && (ang <= 0)) || ((ang >= 0) && (ang <= 22.5)))
            {
                ci.direction = CommandDirections.Up;
            }
            if (ang > 22.5f && ang <= 67.5f)
            {
                ci.direction = CommandDirections.RightUp;
            }
        }

        // The right stick is stored only as raw angle and magnitude here; rightStick is driven by
        // the Special actions further down.
        float rightX = rewiredInput.GetAxisRaw("RightStick_Horizontal");
        float rightY = rewiredInput.GetAxisRaw("RightStick_Vertical");

        float rightAng = Mathf.Atan2(rightX, rightY) * Mathf.Rad2Deg;
        float rightDist = Vector2.Distance(Vector2.zero, new Vector2(rightY, rightX));

        ci.rawRightDirAng = rightAng;
        ci.rawRightDirMag = rightDist;

        ci.rightStick = CommandDirections.Neutral;

        // Held actions go to buttons and actions pressed this frame go to tapButtons, so on its
        // first frame a press appears in both lists and afterwards only in buttons.
        if (rewiredInput.GetButton("Confirm"))
        {
            ci.buttons.Add(CommandButtons.A);
        }
        if (rewiredInput.GetButtonDown("Confirm"))
        {
            ci.tapButtons.Add(CommandButtons.A);
        }
        if (rewiredInput.GetButton("Grab"))
        {
            ci.buttons.Add(CommandButtons.B);
        }
        if (rewiredInput.GetButtonDown("Grab"))
        {
            ci.tapButtons.Add(CommandButtons.B);
        }
        if (rewiredInput.GetButton("Basic"))
        {
            ci.buttons.Add(CommandButtons.X);
        }
        if (rewiredInput.GetButtonDown("Basic"))
        {
            ci.tapButtons.Add(CommandButtons.X);
        }
        if (rewiredInput.GetButton("Strong"))
        {
            ci.buttons.Add(CommandButtons.Y);
        }
        if (rewiredInput.GetButtonDown("Strong"))
        {
            ci.tapButtons.Add(CommandButtons.Y);
        }
        // Each action maps to one CommandButtons value, and the order of these checks sets the
        // order in the lists, which CompareCommand relies on for held buttons.
        if (rewiredInput.GetButton("Start Wave"))
        {
            ci.buttons.Add(CommandButtons.LB);
        }
        if (rewiredInput.GetButtonDown("Start Wave"))
        {
            ci.tapButtons.Add(CommandButtons.LB);
        }
        if (rewiredInput.GetButton("Special 4"))
        {
            ci.buttons.Add(CommandButtons.RB);
        }
        if (rewiredInput.GetButtonDown("Special 4"))
        {
            ci.tapButtons.Add(CommandButtons.RB);
        }
        if (rewiredInput.GetButton("Defense Mode"))
        {
            ci.buttons.Add(CommandButtons.LT);
        }
        if (rewiredInput.GetButtonDown("Defense Mode"))
        {
            ci.tapButtons.Add(CommandButtons.LT);
        }
        if (rewiredInput.GetButton("Block"))
        {
            ci.buttons.Add(CommandButtons.RT);
        }
        if (rewiredInput.GetButtonDown("Block"))
        {
            ci.tapButtons.Add(CommandButtons.RT);
        }

        // Later checks overwrite earlier ones, so with several Special actions held the last of
        // Up, Down, Pressed, Left, Right wins; for example, Special 1 with Special 3 Right gives
        // Right.
        if (rewiredInput.GetButton("Special 1"))
        {
            ci.rightStick = CommandDirections.Up;
        }
        if (rewiredInput.GetButton("Special 2"))
        {
            ci.rightStick = CommandDirections.Down;
        }
        if (rewiredInput.GetButton("Special 3"))
        {
            ci.rightStick = CommandDirections.Pressed;
        }
        if (rewiredInput.GetButton("Special 3 Left"))
        {
            ci.rightStick = CommandDirections.Left;
        }
        if (rewiredInput.GetButton("Special 3 Right"))
        {
            ci.rightStick = CommandDirections.Right;
        }

        // The stick-click style values LSC and RSC come from the Super Confirm actions, not from
        // the stick axes.
        if (rewiredInput.GetButton("Super Confirm 1"))
        {
            ci.buttons.Add(CommandButtons.LSC);
        }
        if (rewiredInput.GetButtonDown("Super Confirm 1"))
        {
            ci.tapButtons.Add(CommandButtons.LSC);
        }
        if (rewiredInput.GetButton("Super Confirm 2"))
        {
            ci.buttons.Add(CommandButtons.RSC);
        }
        if (rewiredInput.GetButtonDown("Super Confirm 2"))
        {
            ci.tapButtons.Add(CommandButtons.RSC);
        }
        if (rewiredInput.GetButton("Select"))
        {
            ci.buttons.Add(CommandButtons.SEL);
        }
        if (rewiredInput.GetButtonDown("Select"))
        {
            ci.tapButtons.Add(CommandButtons.SEL);
        }
        if (rewiredInput.GetButton("Start"))
        {
            ci.buttons.Add(CommandButtons.SRT);
        }
        if (rewiredInput.GetButtonDown("Start"))
        {
            ci.tapButtons.Add(CommandButtons.SRT);
        }
        // Confirm was already mapped to A above, so one Confirm press adds both A and Confirm to
        // each list.
        if (rewiredInput.GetButton("Confirm"))
        {
            ci.buttons.Add(CommandButtons.Confirm);
        }
        if (rewiredInput.GetButtonDown("Confirm"))
        {
            ci.tapButtons.Add(CommandButtons.Confirm);
        }
        if (rewiredInput.GetButton("Cancel"))
        {
            ci.buttons.Add(CommandButtons.Cancel);
        }
        if (rewiredInput.GetButtonDown("Cancel"))
        {
            ci.tapButtons.Add(CommandButtons.Cancel);
        }
        // UI actions get their own CommandButtons values, separate from Confirm and Cancel, so the
        // same key can register under both if the Rewired map binds it to both actions.
        if (rewiredInput.GetButton("UISubmit"))
        {
            ci.buttons.Add(CommandButtons.ui_confirm);
        }
        if (rewiredInput.GetButtonDown("UISubmit"))
        {
            ci.tapButtons.Add(CommandButtons.ui_confirm);
        }
        if (rewiredInput.GetButton("UICancel"))
        {
            ci.buttons.Add(CommandButtons.ui_cancel);
        }
        if (rewiredInput.GetButtonDown("UICancel"))
        {
            ci.tapButtons.Add(CommandButtons.ui_cancel);
        }
        if (rewiredInput.GetButton("UI_overworld_camp"))
        {
            ci.buttons.Add(CommandButtons.ui_camp);
        }
        if (rewiredInput.GetButtonDown("UI_overworld_camp"))
        {
            ci.tapButtons.Add(CommandButtons.ui_camp);
        }
        if (rewiredInput.GetButton("UI_overworld_equip"))
        {
            ci.buttons.Add(CommandButtons.ui_equip);
        }
        if (rewiredInput.GetButtonDown("UI_overworld_equip"))
        {
            ci.tapButtons.Add(CommandButtons.ui_equip);
        }
        if (rewiredInput.GetButton("UI_camp_pet"))
        {
            ci.buttons.Add(CommandButtons.ui_pet);
        }
        if (rewiredInput.GetButtonDown("UI_camp_pet"))
        {
            ci.tapButtons.Add(CommandButtons.ui_pet);
        }
        if (rewiredInput.GetButton("UI_camp_van"))
        {
            ci.buttons.Add(CommandButtons.ui_vanUpgrade);
        }
        if (rewiredInput.GetButtonDown("UI_camp_van"))
        {
            ci.tapButtons.Add(CommandButtons.ui_vanUpgrade);
        }
        // The four shortcut actions map one to one onto shortcut_1 to shortcut_4 with the same
        // held and tapped handling.
        if (rewiredInput.GetButton("Shortcut_1"))
        {
            ci.buttons.Add(CommandButtons.shortcut_1);
        }
        if (rewiredInput.GetButtonDown("Shortcut_1"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_1);
        }
        if (rewiredInput.GetButton("Shortcut_2"))
        {
            ci.buttons.Add(CommandButtons.shortcut_2);
        }
        if (rewiredInput.GetButtonDown("Shortcut_2"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_2);
        }
        if (rewiredInput.GetButton("Shortcut_3"))
        {
            ci.buttons.Add(CommandButtons.shortcut_3);
        }
        if (rewiredInput.GetButtonDown("Shortcut_3"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_3);
        }
        if (rewiredInput.GetButton("Shortcut_4"))
        {
            ci.buttons.Add(CommandButtons.shortcut_4);
        }
        if (rewiredInput.GetButtonDown("Shortcut_4"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_4);
        }

        // Applies after all lists are filled, so it can remove entries they already contain.
        if (simplifiedInputs)
        {
            // Only the four cardinal directions qualify, and each branch sets direction to
            // Neutral, so at most one of the four runs; diagonals leave Confirm as a plain press.
            if (ci.direction == CommandDirections.Up && rewiredInput.GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Up;
                ci.direction = CommandDirections.Neutral;
                // Only the Y tap from Strong is removed; the A and Confirm taps from the same
                // press stay, and List.Remove does nothing when Y is absent.
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (ci.direction == CommandDirections.Down && rewiredInput.GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Down;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (ci.direction == CommandDirections.Left && rewiredInput.GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Left;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (ci.direction == CommandDirections.Right && rewiredInput.GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Right;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            // Runs independently of the direction branches: Block held with a Confirm press
            // becomes an RB tap, and Block's RT is dropped from both lists. RB is added even if
            // Special 4 already added it, so it can appear twice.
            if (rewiredInput.GetButton("Block") && rewiredInput.GetButtonDown("Confirm"))
            {
                ci.tapButtons.Add(CommandButtons.RB);
                ci.tapButtons.Remove(CommandButtons.Y);
                ci.tapButtons.Remove(CommandButtons.RT);
                ci.buttons.Remove(CommandButtons.RT);
            }
        }

        // Both fields refer to ci itself, so any tap clearing AddCommand does below is visible
        // through them too.
        currentInput = ci;
        currentCombinedInput = currentInput;

        // Uses the locals from before the remapping, so the raw values still describe the stick
        // when direction was turned Neutral.
        rawinput.rawDirAng = ang;
        rawinput.rawDirMag = dist;

        // Only when both controllers exist, the game is paused and it is not pseudo-paused, the
        // buffers receive an empty record; currentInput above keeps this frame's real input.
        if (GeneralGameController.instance != null && GameController.instance != null && GeneralGameController.instance.IsPaused() && !GeneralGameController.instance.IsPseudoPaused())
        {
            ci = new CommandInput();
            AddCommand(ci);
            return;
        }
        AddCommand(ci);
    }

    /// <summary>
    /// Same classification as the single-player overload, but it reads playerInput[playerIndex] and
    /// writes that player's slots, so it needs the lists Awake builds for more than one player.
    /// </summary>
    void ManageRewiredInput(int playerIndex)
    {
        ci = new CommandInput();

        float x = playerInput[playerIndex].GetAxisRaw("Horizontal");
        float y = playerInput[playerIndex].GetAxisRaw("Vertical");

        float ang = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
        float dist = Vector2.Distance(Vector2.zero, new Vector2(y, x));

        ci.rawDirAng = ang;
        ci.rawDirMag = dist;

        ci.direction = CommandDirections.Neutral;
        if (dist > 0.3f)
        {
            if (ang > 67.5f && ang <= 112.5f)
            {
                ci.direction = CommandDirections.Right;
            }
            if (ang > 112.5f && ang <= 157.5f)
            {
                ci.direction = CommandDirections.RightDown;
            }
            if (((ang > 157.5f) && (ang <= 180)) || ((ang < -157.5) && (ang >= -180)))
            {
                ci.direction = CommandDirections.Down;
            }
            if (ang < -112.5f && ang >= -157.5)
            {
                ci.direction = CommandDirections.LeftDown;
            }
            if (ang < -67.5f && ang >= -112.5f)
            {
                ci.direction = CommandDirections.Left;
            }
            if (ang < -22.5f && ang >= -67.5f)
            {
                ci.direction = CommandDirections.LeftUp;
            }
            if (((ang >= -22.5) && (ang <= 0)) || ((ang >= 0) && (ang <= 22.5)))
            {
                ci.direction = CommandDirections.Up;
            }
            if (ang > 22.5f && ang <= 67.5f)
            {
                ci.direction = CommandDirections.RightUp;
            }
        }

        float rightX = playerInput[playerIndex].GetAxisRaw("RightStick_Horizontal");
        float rightY = playerInput[playerIndex].GetAxisRaw("RightStick_Vertical");

        float rightAng = Mathf.Atan2(rightX, rightY) * Mathf.Rad2Deg;
        float rightDist = Vector2.Distance(Vector2.zero, new Vector2(rightY, rightX));

        ci.rawRightDirAng = rightAng;
        ci.rawRightDirMag = rightDist;

        // As in the single-player overload, the right stick's direction comes only from the
        // Special actions below.
        ci.rightStick = CommandDirections.Neutral;

        if (playerInput[playerIndex].GetButton("Confirm"))
        {
            ci.buttons.Add(CommandButtons.A);
        }
        if (playerInput[playerIndex].GetButtonDown("Confirm"))
        {
            ci.tapButtons.Add(CommandButtons.A);
        }
        if (playerInput[playerIndex].GetButton("Grab"))
        {
            ci.buttons.Add(CommandButtons.B);
        }
        if (playerInput[playerIndex].GetButtonDown("Grab"))
        {
            ci.tapButtons.Add(CommandButtons.B);
        }
        if (playerInput[playerIndex].GetButton("Basic"))
        {
            ci.buttons.Add(CommandButtons.X);
        }
        if (playerInput[playerIndex].GetButtonDown("Basic"))
        {
            ci.tapButtons.Add(CommandButtons.X);
        }
        if (playerInput[playerIndex].GetButton("Strong"))
        {
            ci.buttons.Add(CommandButtons.Y);
        }
        if (playerInput[playerIndex].GetButtonDown("Strong"))
        {
            ci.tapButtons.Add(CommandButtons.Y);
        }
        if (playerInput[playerIndex].GetButton("Start Wave"))
        {
            ci.buttons.Add(CommandButtons.LB);
        }
        if (playerInput[playerIndex].GetButtonDown("Start Wave"))
        {
            ci.tapButtons.Add(CommandButtons.LB);
        }
        if (playerInput[playerIndex].GetButton("Special 4"))
        {
            ci.buttons.Add(CommandButtons.RB);
        }
        if (playerInput[playerIndex].GetButtonDown("Special 4"))
        {
            ci.tapButtons.Add(CommandButtons.RB);
        }
        if (playerInput[playerIndex].GetButton("Defense Mode"))
        {
            ci.buttons.Add(CommandButtons.LT);
        }
        if (playerInput[playerIndex].GetButtonDown("Defense Mode"))
        {
            ci.tapButtons.Add(CommandButtons.LT);
        }
        if (playerInput[playerIndex].GetButton("Block"))
        {
            ci.buttons.Add(CommandButtons.RT);
        }
        if (playerInput[playerIndex].GetButtonDown("Block"))
        {
            ci.tapButtons.Add(CommandButtons.RT);
        }

        if (playerInput[playerIndex].GetButton("Special 1"))
        {
            ci.rightStick = CommandDirections.Up;
        }
        if (playerInput[playerIndex].GetButton("Special 2"))
        {
            ci.rightStick = CommandDirections.Down;
        }
        if (playerInput[playerIndex].GetButton("Special 3"))
        {
            ci.rightStick = CommandDirections.Pressed;
        }
        if (playerInput[playerIndex].GetButton("Special 3 Left"))
        {
            ci.rightStick = CommandDirections.Left;
        }
        if (playerInput[playerIndex].GetButton("Special 3 Right"))
        {
            ci.rightStick = CommandDirections.Right;
        }

        if (playerInput[playerIndex].GetButton("Super Confirm 1"))
        {
            ci.buttons.Add(CommandButtons.LSC);
        }
        if (playerInput[playerIndex].GetButtonDown("Super Confirm 1"))
        {
            ci.tapButtons.Add(CommandButtons.LSC);
        }
        if (playerInput[playerIndex].GetButton("Super Confirm 2"))
        {
            ci.buttons.Add(CommandButtons.RSC);
        }
        if (playerInput[playerIndex].GetButtonDown("Super Confirm 2"))
        {
            ci.tapButtons.Add(CommandButtons.RSC);
        }
        if (playerInput[playerIndex].GetButton("Select"))
        {
            ci.buttons.Add(CommandButtons.SEL);
        }
        if (playerInput[playerIndex].GetButtonDown("Select"))
        {
            ci.tapButtons.Add(CommandButtons.SEL);
        }
        if (playerInput[playerIndex].GetButton("Start"))
        {
            ci.buttons.Add(CommandButtons.SRT);
        }
        if (playerInput[playerIndex].GetButtonDown("Start"))
        {
            ci.tapButtons.Add(CommandButtons.SRT);
        }
        if (playerInput[playerIndex].GetButton("Confirm"))
        {
            ci.buttons.Add(CommandButtons.Confirm);
        }
        if (playerInput[playerIndex].GetButtonDown("Confirm"))
        {
            ci.tapButtons.Add(CommandButtons.Confirm);
        }
        if (playerInput[playerIndex].GetButton("Cancel"))
        {
            ci.buttons.Add(CommandButtons.Cancel);
        }
        if (playerInput[playerIndex].GetButtonDown("Cancel"))
        {
            ci.tapButtons.Add(CommandButtons.Cancel);
        }
        if (playerInput[playerIndex].GetButton("UISubmit"))
        {
            ci.buttons.Add(CommandButtons.ui_confirm);
        }
        if (playerInput[playerIndex].GetButtonDown("UISubmit"))
        {
            ci.tapButtons.Add(CommandButtons.ui_confirm);
        }
        if (playerInput[playerIndex].GetButton("UICancel"))
        {
            ci.buttons.Add(CommandButtons.ui_cancel);
        }
        if (playerInput[playerIndex].GetButtonDown("UICancel"))
        {
            ci.tapButtons.Add(CommandButtons.ui_cancel);
        }
        if (playerInput[playerIndex].GetButton("UI_overworld_camp"))
        {
            ci.buttons.Add(CommandButtons.ui_camp);
        }
        if (playerInput[playerIndex].GetButtonDown("UI_overworld_camp"))
        {
            ci.tapButtons.Add(CommandButtons.ui_camp);
        }
        if (playerInput[playerIndex].GetButton("UI_overworld_equip"))
        {
            ci.buttons.Add(CommandButtons.ui_equip);
        }
        if (playerInput[playerIndex].GetButtonDown("UI_overworld_equip"))
        {
            ci.tapButtons.Add(CommandButtons.ui_equip);
        }
        if (playerInput[playerIndex].GetButton("UI_camp_pet"))
        {
            ci.buttons.Add(CommandButtons.ui_pet);
        }
        if (playerInput[playerIndex].GetButtonDown("UI_camp_pet"))
        {
            ci.tapButtons.Add(CommandButtons.ui_pet);
        }
        if (playerInput[playerIndex].GetButton("UI_camp_van"))
        {
            ci.buttons.Add(CommandButtons.ui_vanUpgrade);
        }
        if (playerInput[playerIndex].GetButtonDown("UI_camp_van"))
        {
            ci.tapButtons.Add(CommandButtons.ui_vanUpgrade);
        }
        if (playerInput[playerIndex].GetButton("Shortcut_1"))
        {
            ci.buttons.Add(CommandButtons.shortcut_1);
        }
        if (playerInput[playerIndex].GetButtonDown("Shortcut_1"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_1);
        }
        if (playerInput[playerIndex].GetButton("Shortcut_2"))
        {
            ci.buttons.Add(CommandButtons.shortcut_2);
        }
        if (playerInput[playerIndex].GetButtonDown("Shortcut_2"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_2);
        }
        if (playerInput[playerIndex].GetButton("Shortcut_3"))
        {
            ci.buttons.Add(CommandButtons.shortcut_3);
        }
        if (playerInput[playerIndex].GetButtonDown("Shortcut_3"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_3);
        }
        if (playerInput[playerIndex].GetButton("Shortcut_4"))
        {
            ci.buttons.Add(CommandButtons.shortcut_4);
        }
        if (playerInput[playerIndex].GetButtonDown("Shortcut_4"))
        {
            ci.tapButtons.Add(CommandButtons.shortcut_4);
        }

        // Same remapping rules as the single-player overload, checked against this player's
        // Confirm and Block.
        if (simplifiedInputs)
        {
            if (ci.direction == CommandDirections.Up && playerInput[playerIndex].GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Up;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (ci.direction == CommandDirections.Down && playerInput[playerIndex].GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Down;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (ci.direction == CommandDirections.Left && playerInput[playerIndex].GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Left;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (ci.direction == CommandDirections.Right && playerInput[playerIndex].GetButtonDown("Confirm"))
            {
                ci.rightStick = CommandDirections.Right;
                ci.direction = CommandDirections.Neutral;
                ci.tapButtons.Remove(CommandButtons.Y);
            }
            if (playerInput[playerIndex].GetButton("Block") && playerInput[playerIndex].GetButtonDown("Confirm"))
            {
                ci.tapButtons.Add(CommandButtons.RB);
                ci.tapButtons.Remove(CommandButtons.Y);
                ci.tapButtons.Remove(CommandButtons.RT);
                ci.buttons.Remove(CommandButtons.RT);
            }
        }

        // Player 0 also feeds currentInput, the field the single-player path uses.
        if (playerIndex == 0)
        {
            currentInput = ci;
        }
        currentInputs[playerIndex] = ci;
        // Merging happens before AddCommand, so taps that AddCommand later clears from ci still
        // reach currentCombinedInput.
        CombineInputs(ci);

        // Raw stick values go to the element for this player, taken before any remapping.
        rawInputs[playerIndex].rawDirAng = ang;
        rawInputs[playerIndex].rawDirMag = dist;

        // Same pause rule as the single-player path, applied to this player's pair of buffers.
        if (GeneralGameController.instance != null && GameController.instance != null && GeneralGameController.instance.IsPaused() && !GeneralGameController.instance.IsPseudoPaused())
        {
            ci = new CommandInput();
            AddCommand(ci, buffers[playerIndex], rawBuffers[playerIndex]);
            return;
        }
        AddCommand(ci, buffers[playerIndex], rawBuffers[playerIndex]);
    }

    /// <summary>
    /// Adds each held and tapped button of one player to currentCombinedInput unless it is already
    /// present, so two players pressing Confirm give a single Confirm. Directions and sticks are
    /// not merged. The parameter hides the ci field.
    /// </summary>
    void CombineInputs(CommandInput ci)
    {
        for (int i = 0; i < ci.buttons.Count; i++)
        {
            if (!currentCombinedInput.buttons.Contains(ci.buttons[i]))
            {
                currentCombinedInput.buttons.Add(ci.buttons[i]);
            }
        }
        for (int i = 0; i < ci.tapButtons.Count; i++)
        {
            if (!currentCombinedInput.tapButtons.Contains(ci.tapButtons[i]))
            {
                currentCombinedInput.tapButtons.Add(ci.tapButtons[i]);
            }
        }
    }

    /// <summary>
    /// Builds a record from Unity's legacy Input axes and buttons instead of Rewired. It derives
    /// the right stick and d-pad directions from their axes and pushes the result into the
    /// single-player buffers.
    /// </summary>
    void ManageRawCommands()
    {
        ci = new CommandInput();

        float x = Input.GetAxisRaw("Horizontal");
        float y = Input.GetAxisRaw("Vertical");

        float ang = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
        float dist = Vector2.Distance(Vector2.zero, new Vector2(y, x));

        // The left-stick raw values are stored before x, y, ang and dist are reused for the right
        // stick, so this order must stay.
        ci.rawDirAng = ang;
        ci.rawDirMag = dist;

        ci.direction = CommandDirections.Neutral;
        if (dist > 0.3f)
        {
            if (ang > 67.5f && ang <= 112.5f)
            {
                ci.direction = CommandDirections.Right;
            }
            if (ang > 112.5f && ang <= 157.5f)
            {
                ci.direction = CommandDirections.RightDown;
            }
            if (((ang > 157.5f) && (ang <= 180)) || ((ang < -157.5) && (ang >= -180)))
            {
                ci.direction = CommandDirections.Down;
            }
            if (ang < -112.5f && ang >= -157.5)
            {
                ci.direction = CommandDirections.LeftDown;
            }
            if (ang < -67.5f && ang >= -112.5f)
            {
                ci.direction = CommandDirections.Left;
            }
            if (ang < -22.5f && ang >= -67.5f)
            {
                ci.direction = CommandDirections.LeftUp;
            }
            if (((ang >= -22.5) && (ang <= 0)) || ((ang >= 0) && (ang <= 22.5)))
            {
                ci.direction = CommandDirections.Up;
            }
            if (ang > 22.5f && ang <= 67.5f)
            {
                ci.direction = CommandDirections.RightUp;
            }
        }

        x = Input.GetAxisRaw("RightStick_Horizontal");
        y = Input.GetAxisRaw("RightStick_Vertical");

        ang = Mathf.Atan2(x, y) * Mathf.Rad2Deg;
        dist = Vector2.Distance(Vector2.zero, new Vector2(y, x));

        ci.rawRightDirAng = ang;
        ci.rawRightDirMag = dist;

        // Unlike the Rewired builders, rightStick here comes from the stick axes, with the same
        // 0.3 dead zone and sectors as the left stick.
        ci.rightStick = CommandDirections.Neutral;
        if (dist > 0.3f)
        {
            if (ang > 67.5f && ang <= 112.5f)
            {
                ci.rightStick = CommandDirections.Right;
            }
            if (ang > 112.5f && ang <= 157.5f)
            {
                ci.rightStick = CommandDirections.RightDown;
            }
            if (((ang > 157.5f) && (ang <= 180)) || ((ang < -157.5) && (ang >= -180)))
            {
                ci.rightStick = CommandDirections.Down;
            }
            if (ang < -112.5f && ang >= -157.5)
            {
                ci.rightStick = CommandDirections.LeftDown;
            }
            if (ang < -67.5f && ang >= -112.5f)
            {
                ci.rightStick = CommandDirections.Left;
            }
            if (ang < -22.5f && ang >= -67.5f)
            {
                ci.rightStick = CommandDirections.LeftUp;
            }
            if (((ang >= -22.5) && (ang <= 0)) || ((ang >= 0) && (ang <= 22.5)))
            {
                ci.rightStick = CommandDirections.Up;
            }
            if (ang > 22.5f && ang <= 67.5f)
            {
                ci.rightStick = CommandDirections.RightUp;
            }
        }

        float xPad = Input.GetAxisRaw("DPad_Horizontal");
        float yPad = Input.GetAxisRaw("DPad_Vertical");

        float angPad = Mathf.Atan2(xPad, yPad) * Mathf.Rad2Deg;
        float distPad = Vector2.Distance(Vector2.zero, new Vector2(yPad, xPad));

        // The d-pad gets its own direction with the same dead zone and sector rules, regardless of
        // DPadAsDirections.
        ci.DPad = CommandDirections.Neutral;
        if (distPad > 0.3f)
        {
            if (angPad > 67.5f && angPad <= 112.5f)
            {
                ci.DPad = CommandDirections.Right;
            }
            if (angPad > 112.5f && angPad <= 157.5f)
            {
                ci.DPad = CommandDirections.RightDown;
            }
            if (((angPad > 157.5f) && (angPad <= 180)) || ((angPad < -157.5) && (angPad >= -180)))
            {
                ci.DPad = CommandDirections.Down;
            }
            if (angPad < -112.5f && angPad >= -157.5)
            {
                ci.DPad = CommandDirections.LeftDown;
            }
            if (angPad < -67.5f && angPad >= -112.5f)
            {
                ci.DPad = CommandDirections.Left;
            }
            if (angPad < -22.5f && angPad >= -67.5f)
            {
                ci.DPad = CommandDirections.LeftUp;
            }
            if (((angPad >= -22.5) && (angPad <= 0)) || ((angPad >= 0) && (angPad <= 22.5)))
            {
                ci.DPad = CommandDirections.Up;
            }
            if (angPad > 22.5f && angPad <= 67.5f)
            {
                ci.DPad = CommandDirections.RightUp;
            }
        }

        // With DPadAsDirections on, the d-pad overrides direction and rawDirMag, but rawDirAng
        // keeps the stick angle stored earlier.
        if (DPadAsDirections && distPad > 0.3f)
        {
            ci.rawDirMag = distPad;
            if (angPad > 67.5f && angPad <= 112.5f)
            {
                ci.direction = CommandDirections.Right;
            }
            if (angPad > 112.5f && angPad <= 157.5f)
            {
                ci.direction = CommandDirections.RightDown;
            }
            if (((angPad > 157.5f) && (angPad <= 180)) || ((angPad < -157.5) && (angPad >= -180)))
            {
                ci.direction = CommandDirections.Down;
            }
            if (angPad < -112.5f && angPad >= -157.5)
            {
                ci.direction = CommandDirections.LeftDown;
            }
            if (angPad < -67.5f && angPad >= -112.5f)
            {
                ci.direction = CommandDirections.Left;
            }
            if (angPad < -22.5f && angPad >= -67.5f)
            {
                ci.direction = CommandDirections.LeftUp;
            }
            if (((angPad >= -22.5) && (angPad <= 0)) || ((angPad >= 0) && (angPad <= 22.5)))
            {
                ci.direction = CommandDirections.Up;
            }
            if (angPad > 22.5f && angPad <= 67.5f)
            {
                ci.direction = CommandDirections.RightUp;
            }
        }

        if (Input.GetButton("A"))
        {
            ci.buttons.Add(CommandButtons.A);
        }
        if (Input.GetButtonDown("A"))
        {
            ci.tapButtons.Add(CommandButtons.A);
        }
        if (Input.GetButton("B"))
        {
            ci.buttons.Add(CommandButtons.B);
        }
        if (Input.GetButtonDown("B"))
        {
            ci.tapButtons.Add(CommandButtons.B);
        }
        if (Input.GetButton("X"))
        {
            ci.buttons.Add(CommandButtons.X);
        }
        if (Input.GetButtonDown("X"))
        {
            ci.tapButtons.Add(CommandButtons.X);
        }
        if (Input.GetButton("Y"))
        {
            ci.buttons.Add(CommandButtons.Y);
        }
        if (Input.GetButtonDown("Y"))
        {
            ci.tapButtons.Add(CommandButtons.Y);
        }
        if (Input.GetButton("LB"))
        {
            ci.buttons.Add(CommandButtons.LB);
        }
        if (Input.GetButtonDown("LB"))
        {
            ci.tapButtons.Add(CommandButtons.LB);
        }
        if (Input.GetButton("RB"))
        {
            ci.buttons.Add(CommandButtons.RB);
        }
        if (Input.GetButtonDown("RB"))
        {
            ci.tapButtons.Add(CommandButtons.RB);
        }
        // Triggers count as held above 0.1 on the raw axis; only then is rawLT set to the smoothed
        // GetAxis value, and it is left unset otherwise.
        if (Input.GetAxisRaw("LT") > 0.1f)
        {
            ci.buttons.Add(CommandButtons.LT);
            ci.rawLT = Input.GetAxis("LT");
        }
        // Trigger taps still come from GetButtonDown on an input named LT, not from the axis.
        if (Input.GetButtonDown("LT"))
        {
            ci.tapButtons.Add(CommandButtons.LT);
        }
        if (Input.GetAxisRaw("RT") > 0.1f)
        {
            ci.buttons.Add(CommandButtons.RT);
            ci.rawRT = Input.GetAxis("RT");
        }
        if (Input.GetButtonDown("RT"))
        {
            ci.tapButtons.Add(CommandButtons.RT);
        }
        if (Input.GetButton("LSC"))
        {
            ci.buttons.Add(CommandButtons.LSC);
        }
        if (Input.GetButtonDown("LSC"))
        {
            ci.tapButtons.Add(CommandButtons.LSC);
        }
        if (Input.GetButton("RSC"))
        {
            ci.buttons.Add(CommandButtons.RSC);
        }
        if (Input.GetButtonDown("RSC"))
        {
            ci.tapButtons.Add(CommandButtons.RSC);
        }
        if (Input.GetButton("SEL"))
        {
            ci.buttons.Add(CommandButtons.SEL);
        }
        if (Input.GetButtonDown("SEL"))
        {
            ci.tapButtons.Add(CommandButtons.SEL);
        }
        if (Input.GetButton("SRT"))
        {
            ci.buttons.Add(CommandButtons.SRT);
        }
        if (Input.GetButtonDown("SRT"))
        {
            ci.tapButtons.Add(CommandButtons.SRT);
        }
        // Here the Submit input maps to Confirm and only the A input maps to A, unlike the Rewired
        // builders, which map one Confirm action to both.
        if (Input.GetButton("Submit"))
        {
            ci.buttons.Add(CommandButtons.Confirm);
        }
        if (Input.GetButtonDown("Submit"))
        {
            ci.tapButtons.Add(CommandButtons.Confirm);
        }
        if (Input.GetButton("Cancel"))
        {
            ci.buttons.Add(CommandButtons.Cancel);
        }
        if (Input.GetButtonDown("Cancel"))
        {
            ci.tapButtons.Add(CommandButtons.Cancel);
        }

        // Only currentInput is updated; currentCombinedInput and rawinput keep their previous
        // values on this path.
        currentInput = ci;

        if (GeneralGameController.instance != null && GameController.instance != null && GeneralGameController.instance.IsPaused() && !GeneralGameController.instance.IsPseudoPaused())
        {
            ci = new CommandInput();
            AddCommand(ci);
            return;
        }
        AddCommand(ci);
    }

    /// <summary>
    /// Decides whether two records count as the same input for run-length merging. Directions,
    /// right stick and d-pad must match, held buttons must match in order, and taps only in count.
    /// Raw angles, magnitudes and trigger values are ignored, so stick movement within one sector
    /// still merges.
    /// </summary>
    bool CompareCommand(CommandInput command1, CommandInput command2)
    {
        if (command1.direction != command2.direction)
        {
            return false;
        }

        if (command1.rightStick != command2.rightStick)
        {
            return false;
        }

        if (command1.DPad != command2.DPad)
        {
            return false;
        }

        if (command1.buttons.Count != command2.buttons.Count)
        {
            return false;
        }

        if (command1.tapButtons.Count != command2.tapButtons.Count)
        {
            return false;
        }

        // Order matters, so [A, X] and [X, A] differ; the builders add buttons in a fixed order,
        // so the same held set gives the same list.
        for (int i = 0; i < command1.buttons.Count; i++)
        {
            if (command1.buttons[i] != command2.buttons[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Records one frame of input in the single-player histories: it merges a repeat into buffer[0]
    /// or shifts in a new entry, and always shifts rawBuffer.
    /// </summary>
    void AddCommand(CommandInput command)
    {
        // Seeding case for an empty array: both histories take the record, and the tap and merge
        // rules are skipped.
        if (buffer[0] == null)
        {
            buffer[0] = command;
            rawBuffer[0] = command;
            return;
        }
        // A tap right after an entry that already had taps is dropped before comparing; for
        // example, if buffer[0] has taps [A, Confirm] and this frame taps X, X stays held but no
        // tap is stored. When called from a builder, command is the currentInput object, so its
        // taps vanish there too.
        if(command.tapButtons.Count > 0)
        {
            if (buffer[0].tapButtons.Count > 0)
            {
                command.tapButtons.Clear();
            }
        }
        // A repeat only raises the frames count of the newest entry; for example, holding Right
        // for 3 frames after Neutral adds one Right entry and raises its count by 2.
        if (CompareCommand(command, buffer[0]))
        {
            buffer[0].frames++;
        }
        else
        {
            // Shifting from the end drops the entry at index 14 and frees index 0.
            for (int i = buffer.Length - 1; i > 0; i--)
            {                
                buffer[i] = buffer[i - 1];
            }
            buffer[0] = command;
        }

        // rawBuffer shifts on every call, merged or not, so it refers to the same objects as
        // buffer plus one slot per repeated frame.
        for (int i = rawBuffer.Length - 1; i > 0; i--)
        {
            rawBuffer[i] = rawBuffer[i - 1];
        }
        rawBuffer[0] = command;
    }

    /// <summary>
    /// Same rules as the single-player overload, applied to the given arrays, whose parameter names
    /// hide the fields; the multi-player path and OnDisable pass one player's pair.
    /// </summary>
    void AddCommand(CommandInput command, CommandInput[] buffer, CommandInput[] rawBuffer)
    {
        if (buffer[0] == null)
        {
            buffer[0] = command;
            rawBuffer[0] = command;
            return;
        }
        if (command.tapButtons.Count > 0)
        {
            if (buffer[0].tapButtons.Count > 0)
            {
                command.tapButtons.Clear();
            }
        }
        if (CompareCommand(command, buffer[0]))
        {
            buffer[0].frames++;
        }
        else
        {
            for (int i = buffer.Length - 1; i > 0; i--)
            {
                buffer[i] = buffer[i - 1];
            }
            buffer[0] = command;
        }

        for (int i = rawBuffer.Length - 1; i > 0; i--)
        {
            rawBuffer[i] = rawBuffer[i - 1];
        }
        rawBuffer[0] = command;
    }

    /// <summary>
    /// Debug overlay that draws one label per entry of the chosen run-length buffer while
    /// showBuffer is on.
    /// </summary>
    void OnGUI()
    {
        if (showBuffer)
        {
            CommandInput[] _buffer = null;

            // A numPlayers of exactly 1 shows the single-player array; any other value reads the
            // per-player buffer at showBufferPlayerIndex.
            if (numPlayers == 1)
            {
                _buffer = buffer;
            }
            else
            {
                _buffer = buffers[showBufferPlayerIndex];
            }

            for (int i = 0; i < _buffer.Length; i++)
            {
                string directions = "";
                // Each of the nine direction values maps to a glyph; a value without a case, such
                // as Pressed, leaves the string empty.
                switch (_buffer[i].direction)
                {
                    case CommandDirections.Neutral:
                        directions = "◙";
                        break;
                    case CommandDirections.Right:
                        directions = "►";
                        break;
                    case CommandDirections.RightDown:
                        directions = "╝";
                        break;
                    case CommandDirections.Down:
                        directions = "▼";
                        break;
                    case CommandDirections.LeftDown:
                        directions = "╚";
                        break;
                    case CommandDirections.Left:
                        directions = "◄";
                        break;
                    case CommandDirections.LeftUp:
                        directions = "╔";
                        break;
                    case CommandDirections.Up:
                        directions = "▲";
                        break;
                    case CommandDirections.RightUp:
                        directions = "╗";
                        break;
                }

                string rightStickDirections = "";
                switch (_buffer[i].rightStick)
                {
                    case CommandDirections.Neutral:
                        rightStickDirections = "◙";
                        break;
                    case CommandDirections.Right:
                        rightStickDirections = "►";
                        break;
                    case CommandDirections.RightDown:
                        rightStickDirections = "╝";
                        break;
                    case CommandDirections.Down:
                        rightStickDirections = "▼";
                        break;
                    case CommandDirections.LeftDown:
                        rightStickDirections = "╚";
                        break;
                    case CommandDirections.Left:
                        rightStickDirections = "◄";
                        break;
                    case CommandDirections.LeftUp:
                        rightStickDirections = "╔";
                        break;
                    case CommandDirections.Up:
                        rightStickDirections = "▲";
                        break;
                    case CommandDirections.RightUp:
                        rightStickDirections = "╗";
                        break;
                }

                string DPadDirections = "";
                switch (_buffer[i].DPad)
                {
                    case CommandDirections.Neutral:
                        DPadDirections = "◙";
                        break;
                    case CommandDirections.Right:
                        DPadDirections = "►";
                        break;
                    case CommandDirections.RightDown:
                        DPadDirections = "╝";
                        break;
                    case CommandDirections.Down:
                        DPadDirections = "▼";
                        break;
                    case CommandDirections.LeftDown:
                        DPadDirections = "╚";
                        break;
                    case CommandDirections.Left:
                        DPadDirections = "◄";
                        break;
                    case CommandDirections.LeftUp:
                        DPadDirections = "╔";
                        break;
                    case CommandDirections.Up:
                        DPadDirections = "▲";
                        break;
                    case CommandDirections.RightUp:
                        DPadDirections = "╗";
                        break;
                }

                // Each button name is followed by ", ", including the last.
                string buttons = "";
                for (int j = 0; j < _buffer[i].buttons.Count; j++)
                {
                    buttons = buttons + _buffer[i].buttons[j].ToString() + ", ";
                }

                string tapButtons = "";
                for (int j = 0; j < _buffer[i].tapButtons.Count; j++)
                {
                    tapButtons = tapButtons + _buffer[i].tapButtons[j].ToString() + ", ";
                }

                string raw = "";

                raw = raw + _buffer[i].rawDirAng.ToString() + ", " + _buffer[i].rawDirMag.ToString() + ", " + _buffer[i].rawLT.ToString() + ", " + _buffer[i].rawRT.ToString() + ", " + _buffer[i].rawRightDirAng.ToString() + ", " + _buffer[i].rawRightDirMag.ToString() + ", ";

                // Rows are 22 pixels apart starting at y = 10, so entry 14 is drawn at y = 318.
                // Each row shows frames, the three direction glyphs, held buttons and taps,
                // separated by tabs.
                GUI.Label(new Rect(10, 10 + (22 * i), 700, 20), _buffer[i].frames + "\t" + directions + "\t" + rightStickDirections + "\t" + DPadDirections + "\t" + buttons + "\t\t" + tapButtons + "\t");
            }
        }
    }

    /// <summary>
    /// Vibrates one player's joysticks at half the intensity on both motors, for example 1 gives
    /// 0.5 each, for the capped duration, unless haptic feedback is turned off in the options.
    /// </summary>
    public void Vibrate(int controlerIndex, float intensity, float duration)
    {
        // Duration is capped before the option check, so a longer request runs for
        // Global.VibrationMaxDUration.
        if(duration > Global.VibrationMaxDUration)
        {
            duration = Global.VibrationMaxDUration;
        }
        // OptionsController.instance is read without a null check, so it has to exist whenever
        // vibration is requested.
        if (!OptionsController.instance.GetHapticFeedback())
        {
            return;
        }

        // Index 0 goes through rewiredInput, so it works without the per-player list; other
        // indexes use playerInput, which Awake fills only for more than one player.
        if (controlerIndex == 0)
        {
            foreach (Joystick g in rewiredInput.controllers.Joysticks)
            {
                if (g.supportsVibration)
                {
                    g.SetVibration(intensity / 2, intensity / 2, duration, duration);
                }
            }
        }
        else
        {
            VibrateJoysticks(controlerIndex, intensity, duration);
        }
    }

    /// <summary>
    /// Chooses which players vibrate: in the coop mode of MultiplayerHandler every player in
    /// playerInput, in its other modes only player 0, and with no MultiplayerHandler every player.
    /// When playerInput was never built, each case falls back to the joysticks of rewiredInput.
    /// </summary>
    public void Vibrate(float intensity, float duration)
    {
        if (duration > Global.VibrationMaxDUration)
        {
            duration = Global.VibrationMaxDUration;
        }

        if (!OptionsController.instance.GetHapticFeedback())
        {
            return;
        }
        if (MultiplayerHandler.instance != null)
        {
            if (MultiplayerHandler.instance.playMode == playModes.coopPlayer)
            {
                if (playerInput != null)
                {
                    for (int i = 0; i < playerInput.Count; i++)
                    {
                        VibrateJoysticks(i, intensity, duration);

                    }
                }
                else
                {
                    foreach (Joystick g in rewiredInput.controllers.Joysticks)
                    {
                        if (g.supportsVibration)
                        {
                            g.SetVibration(intensity / 2, intensity / 2, duration, duration);
                        }
                    }
                }
            }
            else
            {
                // Outside coop only player 0 vibrates, through the per-player list when it exists.
                if (playerInput != null)
                {
                    VibrateJoysticks(0, intensity, duration);
                }
                else
                {
                    foreach (Joystick g in rewiredInput.controllers.Joysticks)
                    {
                        if (g.supportsVibration)
                        {
                            g.SetVibration(intensity / 2, intensity / 2, duration, duration);
                        }
                    }
                }
                
            }
        }
        else
        {
            if (playerInput != null)
            {
                for (int i = 0; i < playerInput.Count; i++)
                {
                    VibrateJoysticks(i, intensity, duration);
                }
            }
            else
            {
                foreach (Joystick g in rewiredInput.controllers.Joysticks)
                {
                    if (g.supportsVibration)
                    {
                        g.SetVibration(intensity / 2, intensity / 2, duration, duration);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets half the intensity on both motors of each vibration-capable joystick assigned to that
    /// Rewired player, and skips the rest.
    /// </summary>
    void VibrateJoysticks(int controlerIndex, float intensity, float duration)
    {
        foreach (Joystick g in playerInput[controlerIndex].controllers.Joysticks)
        {
            if (g.supportsVibration)
            {
                g.SetVibration(intensity / 2, intensity / 2, duration, duration);
            }
        }
    }

    /// <summary>
    /// Pushes an empty record into the single-player histories and into each per-player pair, and
    /// resets currentInput, so the newest entries no longer show what was held when the component
    /// was disabled. The same empty object goes into every buffer, so they all share it.
    /// </summary>
    private void OnDisable()
    {
        ci = new CommandInput();
        currentInput = ci;
        AddCommand(ci);
        // The per-player part is skipped when Awake built no per-player lists.
        if (buffers != null)
        {
            for (int i = 0; i < buffers.Count; i++)
            {
                AddCommand(ci, buffers[i], rawBuffers[i]);
            }
        }
    }
}
