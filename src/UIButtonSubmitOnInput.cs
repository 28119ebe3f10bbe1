/*
 * Lets a UI Button be pressed from the game's input buffer as well as by pointer. Each frame it
 * clears tap, then reads either the shared current input (when inputIndex is -1) or the entry of
 * currentInputs at inputIndex. A tap of commandButton invokes onClick and sets tap for that frame.
 * holding mirrors whether the button is held in that input or the pointer is down. PointerDown and
 * PointerUp feed the pointer part of holding.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class UIButtonSubmitOnInput : MonoBehaviour
{
    private Button btn;
    public CommandButtons commandButton;
    public bool holding { get; set; }
    public bool tap { get; set; }
    public int inputIndex = -1;

    private bool pointerHolding;

    private void Awake()
    {
        btn = GetComponent<Button>();
    }

    private void Update()
    {
        if (btn == null) return;

        // tap is true only in the frame in which the click was invoked, so it is cleared before
        // any check.
        tap = false;

        if (inputIndex == -1)
        {
            // With any, a tap of any button clicks; holding below is still decided by
            // Contains(commandButton).
            if (commandButton == CommandButtons.any)
            {
                if (InputBuffer.instance.currentInput.tapButtons.Count > 0)
                {
                    btn.onClick.Invoke();
                    tap = true;
                }
            }
            else
            {
                if (InputBuffer.instance.currentInput.tapButtons.Contains(commandButton))
                {
                    btn.onClick.Invoke();
                    tap = true;
                }
            }

            if (InputBuffer.instance.currentInput.Contains(commandButton) || pointerHolding)
            {
                holding = true;
            }
            else
            {
                holding = false;
            }
        }
        else
        {
            CheckIndex(inputIndex);
        }
    }

    /// <summary>
    /// index must be a valid position in currentInputs. This path has no any case, so only a tap of
    /// the exact command button clicks.
    /// </summary>
    private void CheckIndex(int index)
    {
        if (InputBuffer.instance.currentInputs[index].tapButtons.Contains(commandButton))
        {
            btn.onClick.Invoke();
            tap = true;
        }

        if (InputBuffer.instance.currentInputs[index].Contains(commandButton) || pointerHolding)
        {
            holding = true;
        }
        else
        {
            holding = false;
        }
    }

    /// <summary>
    /// Sets the pointer flag, which keeps holding true until PointerUp whatever the buffered input
    /// says.
    /// </summary>
    public void PointerDown()
    {
        pointerHolding = true;
    }

    public void PointerUp()
    {
        pointerHolding = false;
    }
}
