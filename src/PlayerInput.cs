/*
 * Turns one player's buffered controller history into a single PossibleInputs value each frame. It
 * passes that value, with the current buffer entry, to
 * ActorCharacterStateManager.ReceivePlayerInput. GetInputs tests movement, attacks, specials,
 * grab, block, supers, tower defense and shortcuts in a fixed order, and each match overwrites the
 * last, so later checks win. Tap buttons and right-stick flicks are looked for across a window of
 * preBufferedFrames frames, while held buttons and tilts read only the current entry. A
 * right-stick special fires once, then waits for the stick to come back near neutral.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    ActorCharacterStateManager stateManager;

    /// <summary>
    /// Look-back window in frames for tap and stick checks. It also scales how long the left stick
    /// must be held before it counts as movement.
    /// </summary>
    public int preBufferedFrames = 6;
    private PossibleInputs currentInput;
    /// <summary>
    /// Index of the buffer entry treated as current. Nothing in this class assigns it, so it keeps
    /// its default of 0.
    /// </summary>
    private int bufferFrame;
    private bool returnedToNeutralDirections = true;
    /// <summary>
    /// Allows one right-stick special per flick. It is cleared when a special fires and set again
    /// once rawRightDirMag drops to 0.3 or below.
    /// </summary>
    private bool returnedToNeutralRightStick = true;

    /// <summary>
    /// Picks this player's buffer and raw input when more than one player is present.
    /// </summary>
    public int playerId;

    void Start()
    {
        actor = GetComponent<Actor>();
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        stateManager = GetComponent<ActorCharacterStateManager>();
    }

    void Update()
    {
        // Input is skipped during a normal pause but still read during a pseudo-pause. A real-time
        // pause always stops it.
        if(GeneralGameController.instance.IsPaused() && !GeneralGameController.instance.IsPseudoPaused())
        {
            return;
        }
        if(GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }
        GetInputs();
    }

    void GetInputs()
    {
        CommandInput[] buffer;

        // Single player with id 0 reads the shared buffer; any other case reads the per-player
        // buffer at playerId.
        if(playerId == 0 && InputBuffer.instance.numPlayers == 1)
        {
            buffer = InputBuffer.instance.buffer;
        }
        else
        {
            buffer = InputBuffer.instance.buffers[playerId];
        }

        // No history yet, so ReceivePlayerInput is not called this frame.
        if (buffer[0] == null)
        {
            return;
        }

        if (!returnedToNeutralDirections && buffer[bufferFrame].rawDirMag <= 0.2f)
        {
            returnedToNeutralDirections = true;
        }

        if (!returnedToNeutralRightStick && buffer[bufferFrame].rawRightDirMag <= 0.3f)
        {
            returnedToNeutralRightStick = true;
        }

        currentInput = PossibleInputs.neutral;

        float dirAng = 0;

        // The stick angle comes from the raw input, not the buffer entry, and its source is chosen
        // by player count alone.
        if (InputBuffer.instance.numPlayers == 1)
        {
            dirAng = InputBuffer.instance.rawinput.rawDirAng;
        }
        else
        {
            dirAng = InputBuffer.instance.rawInputs[playerId].rawDirAng;
        }

        // The left stick counts as a direction only when held long enough. With preBufferedFrames
        // at 6, a push above 0.3 needs the entry held more than 3 frames. A push above 0.9 needs
        // more than 1 frame, since 6 / 4 is 1 in integer division.
        if ((buffer[bufferFrame].rawDirMag > 0.3f && buffer[0].frames > preBufferedFrames / 2) || (buffer[bufferFrame].rawDirMag > 0.9f && buffer[0].frames > preBufferedFrames / 4))
        {
            // 0 is up and positive angles lean right. From 50 to 130 either way moves sideways,
            // within 40 of up or beyond 140 shifts lane up or down, and the 10-degree bands in
            // between are diagonal shifts. For example, -45 gives shiftLaneLeftUp, and exactly 130
            // still gives moveRight.
            if (dirAng < -50 && dirAng >= -130)
            {
                currentInput = PossibleInputs.moveLeft;
            }
            else if (dirAng > 50 && dirAng <= 130)
            {
                currentInput = PossibleInputs.moveRight;
            }
            else if (dirAng >= -40 && dirAng <= 0 || dirAng >= 0 && dirAng <= 40)
            {
                currentInput = PossibleInputs.shiftLaneUp;
            }
            else if (dirAng > 140 && dirAng <= 180 || dirAng < -140 && dirAng >= -180)
            {
                currentInput = PossibleInputs.shiftLaneDown;
            }
            else if (dirAng < -40 && dirAng >= -50)
            {
                currentInput = PossibleInputs.shiftLaneLeftUp;
            }
            else if (dirAng > 40 && dirAng <= 50)
            {
                currentInput = PossibleInputs.shiftLaneRightUp;
            }
            else if (dirAng < -130 && dirAng >= -140)
            {
                currentInput = PossibleInputs.shiftLaneLeftDown;
            }
            else if (dirAng > 130 && dirAng <= 140)
            {
                currentInput = PossibleInputs.shiftLaneRightDown;
            }
            
        }

        // An X tap anywhere in the window gives a basic attack. The tilt variants below need the
        // tap on the current entry with the stick past 0.4.
        if (PreBufferedTapButton(CommandButtons.X, buffer))
        {
            currentInput = PossibleInputs.basicAttack;
        }
        if (buffer[bufferFrame].rawDirMag > 0.4f)
        {
            if (buffer[bufferFrame].direction == CommandDirections.Left)
            {
                if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.X))
                {
                    currentInput = PossibleInputs.tilt_LeftAttack;
                }
            }
            if (buffer[bufferFrame].direction == CommandDirections.Right)
            {
                if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.X))
                {
                    currentInput = PossibleInputs.tilt_RightAttack;
                }
            }
        }
        if (PreBufferedTapButton(CommandButtons.Y, buffer))
        {
            currentInput = PossibleInputs.strongAttack;
        }
        if (buffer[bufferFrame].rawDirMag > 0.4f)
        {
            if (buffer[bufferFrame].direction == CommandDirections.Left)
            {
                if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.Y))
                {
                    currentInput = PossibleInputs.tilt_LeftStrong;
                }
            }
            if (buffer[bufferFrame].direction == CommandDirections.Right)
            {
                if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.Y))
                {
                    currentInput = PossibleInputs.tilt_RightStrong;
                }
            }
        }

        // Right stick up within the window fires special1 if the character has one. A left-stick
        // lean past 0.4 turns it into the left or right variant.
        if (PreBufferedRightStick(CommandDirections.Up, buffer) && returnedToNeutralRightStick && characterBehaviour.special1 != null)
        {
            currentInput = PossibleInputs.special1;
            returnedToNeutralRightStick = false;
            if (buffer[bufferFrame].rawDirMag > 0.4f)
            {
                if (buffer[bufferFrame].direction == CommandDirections.Left)
                {
                    currentInput = PossibleInputs.special1_left;
                }
                if (buffer[bufferFrame].direction == CommandDirections.Right)
                {
                    currentInput = PossibleInputs.special1_right;
                }
            }
        }
        if (PreBufferedRightStick(CommandDirections.Down, buffer) && returnedToNeutralRightStick && characterBehaviour.special2 != null)
        {
            currentInput = PossibleInputs.special2;
            returnedToNeutralRightStick = false;
            if (buffer[bufferFrame].rawDirMag > 0.4f)
            {
                if (buffer[bufferFrame].direction == CommandDirections.Left)
                {
                    currentInput = PossibleInputs.special2_left;
                }
                if (buffer[bufferFrame].direction == CommandDirections.Right)
                {
                    currentInput = PossibleInputs.special2_right;
                }
            }
        }
        // special3 and its left and right variants all require special3 to be set. If several
        // match, the later checks win.
        if (PreBufferedRightStick(CommandDirections.Pressed, buffer) && returnedToNeutralRightStick && characterBehaviour.special3 != null)
        {
            currentInput = PossibleInputs.special3;
            returnedToNeutralRightStick = false;
        }

        if (PreBufferedRightStick(CommandDirections.Left, buffer) && returnedToNeutralRightStick && characterBehaviour.special3 != null)
        {
            currentInput = PossibleInputs.special3_left;
            returnedToNeutralRightStick = false;
        }

        if (PreBufferedRightStick(CommandDirections.Right, buffer) && returnedToNeutralRightStick && characterBehaviour.special3 != null)
        {
            currentInput = PossibleInputs.special3_right;
            returnedToNeutralRightStick = false;
        }

        // A Special3 button read from InputBuffer's rewiredInput also fires special3. It ignores
        // playerId and the neutral latch, but it still clears the latch.
        if(InputBuffer.instance.rewiredInput.GetButtonDown("Special3") && characterBehaviour.special3 != null)
        {
            currentInput = PossibleInputs.special3;
            returnedToNeutralRightStick = false;
        }

        // Grab and block are tested after the specials, so a B tap or a held RT overrides any
        // special chosen above.
        if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.B))
        {
            currentInput = PossibleInputs.grab;
        }

        if (buffer[bufferFrame].buttons.Contains(CommandButtons.RT))
        {
            currentInput = PossibleInputs.block;
        }

        // Runs only while the latch is still open, so it mainly applies when the first pass did
        // not fire. For example, when special1 or special2 is null, since this pass does not check
        // them. A lean plus a buffered right-stick up or down then sets the directional special
        // over grab or block.
        if(buffer[bufferFrame].rawDirMag > 0.4 && returnedToNeutralRightStick)
        {
            if(buffer[bufferFrame].direction == CommandDirections.Left && PreBufferedRightStick(CommandDirections.Up, buffer))
            {
                currentInput = PossibleInputs.special1_left;
                returnedToNeutralRightStick = false;
            }
            if (buffer[bufferFrame].direction == CommandDirections.Right && PreBufferedRightStick(CommandDirections.Up, buffer))
            {
                currentInput = PossibleInputs.special1_right;
                returnedToNeutralRightStick = false;
            }
            if (buffer[bufferFrame].direction == CommandDirections.Left && PreBufferedRightStick(CommandDirections.Down, buffer))
            {
                currentInput = PossibleInputs.special2_left;
                returnedToNeutralRightStick = false;
            }
            if (buffer[bufferFrame].direction == CommandDirections.Right && PreBufferedRightStick(CommandDirections.Down, buffer))
            {
                currentInput = PossibleInputs.special2_right;
                returnedToNeutralRightStick = false;
            }
        }

        // Directional grab: a B tap on the current entry with the stick past 0.4 to either side.
        if (buffer[bufferFrame].rawDirMag > 0.4f)
        {
            if (buffer[bufferFrame].direction == CommandDirections.Left)
            {
                if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.B))
                {
                    currentInput = PossibleInputs.grab_left;
                }
            }
            if (buffer[bufferFrame].direction == CommandDirections.Right)
            {
                if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.B))
                {
                    currentInput = PossibleInputs.grab_right;
                }
            }
        }

        // Both stick clicks give super. This is tested again further down, so super also beats
        // towerDef and special4.
        if (buffer[bufferFrame].buttons.Contains(CommandButtons.LSC) && buffer[bufferFrame].buttons.Contains(CommandButtons.RSC))
        {
            currentInput = PossibleInputs.super;
        }

        // LB starts the next wave through GeneralUI when the active spawner reports one is
        // available; HordeSpawner is checked first. This does not change currentInput.
        if(buffer[bufferFrame].tapButtons.Contains(CommandButtons.LB))
        {
            if(HordeSpawner.instance != null)
            {
                if(HordeSpawner.instance.nextWaveAvailable)
                {
                    GeneralUI.instance.ActivateNextWave();
                }
            }
            else if(HordeRandomWaveSpawner.instance != null)
            {
                if(HordeRandomWaveSpawner.instance.nextWaveAvailable)
                {
                    GeneralUI.instance.ActivateNextWave();
                }
            }

        }

        // Held LT selects towerDef, overriding everything tested before it.
        if (buffer[bufferFrame].buttons.Contains(CommandButtons.LT))
        {
            currentInput = PossibleInputs.towerDef;
        }

        if(buffer[bufferFrame].tapButtons.Contains(CommandButtons.RB))
        {
            currentInput = PossibleInputs.special4;
        }

        if (buffer[bufferFrame].buttons.Contains(CommandButtons.LSC) && buffer[bufferFrame].buttons.Contains(CommandButtons.RSC))
        {
            currentInput = PossibleInputs.super;
        }

        // Both stick clicks plus a held LT give vanSuper; only the shortcut taps below can
        // override it.
        if (buffer[bufferFrame].buttons.Contains(CommandButtons.LSC) && buffer[bufferFrame].buttons.Contains(CommandButtons.RSC) && buffer[bufferFrame].buttons.Contains(CommandButtons.LT))
        {
            currentInput = PossibleInputs.vanSuper;
        }

        // Shortcut taps come last, so any of them overrides every other input. If several are
        // tapped, shortcut_4 wins.
        if(buffer[bufferFrame].tapButtons.Contains(CommandButtons.shortcut_1))
        {
            currentInput = PossibleInputs.shortcut_1;
        }

        if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.shortcut_2))
        {
            currentInput = PossibleInputs.shortcut_2;
        }

        if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.shortcut_3))
        {
            currentInput = PossibleInputs.shortcut_3;
        }

        if (buffer[bufferFrame].tapButtons.Contains(CommandButtons.shortcut_4))
        {
            currentInput = PossibleInputs.shortcut_4;
        }

        // Sent on every frame the buffer has data, neutral included.
        stateManager.ReceivePlayerInput(currentInput, buffer[bufferFrame], 0);
    }

    /// <summary>
    /// Walks from index 0 upward and stops at an empty slot. Each entry is checked before its
    /// frames are added, so the entry that pushes the total past preBufferedFrames is still looked
    /// at. Example: entries of 2, 3 and 4 frames with a window of 6 are all checked, at running
    /// totals 2, 5 and 9.
    /// </summary>
    bool PreBufferedTapButton(CommandButtons button, CommandInput[] buffer)
    {
        bool check = false;
        int framesChecked = 0;
        for (int i = 0; i < buffer.Length; i++)
        {
            if (buffer[i] == null)
            {
                break;
            }
            if (buffer[i].tapButtons.Contains(button))
            {
                check = true;
                break;
            }

            framesChecked += buffer[i].frames;
            if(framesChecked > preBufferedFrames)
            {
                break;
            }
        }
        return check;
    }

    /// <summary>
    /// Same window walk as PreBufferedTapButton, but against held buttons.
    /// </summary>
    bool PreBufferedButton(CommandButtons button, CommandInput[] buffer)
    {
        bool check = false;
        int framesChecked = 0;
        for (int i = 0; i < buffer.Length; i++)
        {
            if (buffer[i].buttons.Contains(button))
            {
                check = true;
                break;
            }
            framesChecked += buffer[i].frames;
            if (framesChecked > preBufferedFrames)
            {
                break;
            }
        }
        return check;
    }

    /// <summary>
    /// Same window walk, matching each entry's right-stick direction.
    /// </summary>
    bool PreBufferedRightStick(CommandDirections direction, CommandInput[] buffer)
    {
        bool check = false;
        int framesChecked = 0;
        for (int i = 0; i < buffer.Length; i++)
        {
            if (buffer[i] == null)
            {
                break;
            }
            if (buffer[i].rightStick == direction)
            {
                check = true;
                break;
            }
            framesChecked += buffer[i].frames;
            if (framesChecked > preBufferedFrames)
            {
                break;
            }
        }
        return check;
    }
}
