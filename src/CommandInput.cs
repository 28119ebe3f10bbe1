/*
 * Holds one snapshot of controller state: direction enums and raw angle and magnitude for both
 * sticks, trigger values, a d-pad direction, and lists of held and tapped buttons. Two Contains
 * overloads answer whether the snapshot includes a given control. The ControllerButtons overload
 * turns stick queries into angle-sector tests on the raw fields. It maps face, shoulder and ui
 * controls onto CommandButtons entries in buttons. The CommandButtons overload looks values up in
 * buttons, with Confirm and Cancel resolved to A and B. Neither overload reads tapButtons, DPad,
 * frames or the trigger floats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CommandInput {
    public int frames = 1;
    public CommandDirections direction;
    public float rawDirAng;
    public float rawDirMag;
    public float rawLT;
    public float rawRT;

    public CommandDirections rightStick;
    public float rawRightDirAng;
    public float rawRightDirMag;
    public CommandDirections DPad;

    /// <summary>
    /// Both Contains overloads search only this list. A button listed twice answers the same as a
    /// button listed once.
    /// </summary>
    public List<CommandButtons> buttons = new List<CommandButtons>();
    public List<CommandButtons> tapButtons = new List<CommandButtons>();

    /// <summary>
    /// Any ControllerButtons value without a case below, such as the d-pad directions or
    /// button_cancel, returns false, because contains starts false and the switch has no default.
    /// </summary>
    public bool Contains(ControllerButtons control) {
        bool contains = false;

        switch (control) {
            case ControllerButtons.leftThumbStick:
                // Any nonzero magnitude counts as pushed. No dead-zone threshold is applied here.
                if (rawDirMag > 0) {
                    contains = true;
                }
                break;
            case ControllerButtons.leftThumbStick_up:
                // The magnitude test comes first because an idle stick still carries an angle, and
                // the default angle of 0 would otherwise land in the up sector.
                if (rawDirMag > 0) {
                    // The two ranges together accept -22.5 to 22.5 degrees inclusive, a 45-degree
                    // sector centred on 0.
                    if ((rawDirAng >= -22.5 && rawDirAng <= 0) || (rawDirAng >= 0 && rawDirAng <= 22.5)) {
                        contains = true;
                    }
                }
                break;
            case ControllerButtons.leftThumbStick_down:
                if (rawDirMag > 0) {
                    // Down is the 45-degree sector around 180, split across the wrap at plus and
                    // minus 180. An angle of exactly 157.5 or -157.5 is not down.
                    if ((rawDirAng > 157.5f && rawDirAng <= 180) || (rawDirAng < -157.5 && rawDirAng >= -180)) {
                        contains = true;
                    }
                }
                break;
            case ControllerButtons.leftThumbStick_left:
                // Left accepts -112.5 up to but not including -67.5. The four sectors cover 180 of
                // the 360 degrees, so a diagonal such as 45 degrees with nonzero magnitude matches
                // none of them, while leftThumbStick still matches.
                if (rawDirMag > 0 && rawDirAng < -67.5f && rawDirAng >= -112.5f) {
                    contains = true;
                }
                break;
            case ControllerButtons.leftThumbStick_right:
                // Right takes 67.5 exclusive to 112.5 inclusive. For example, 112.5 is right, 67.5
                // matches no direction, and -112.5 is left.
                if (rawDirMag > 0 && rawDirAng > 67.5f && rawDirAng <= 112.5f) {
                    contains = true;
                }
                break;
            case ControllerButtons.leftThumbStick_click:
                if (buttons.Contains(CommandButtons.LSC)) {
                    contains = true;
                }
                break;
            // The right-stick cases repeat the left-stick tests on rawRightDirMag and
            // rawRightDirAng, so the same sector bounds and gaps apply.
            case ControllerButtons.rightThumbStick:
                if (rawRightDirMag > 0) {
                    contains = true;
                }
                break;
            case ControllerButtons.rightThumbStick_up:
                if (rawRightDirMag > 0) {
                    if ((rawRightDirAng >= -22.5 && rawRightDirAng <= 0) || (rawRightDirAng >= 0 && rawRightDirAng <= 22.5)) {
                        contains = true;
                    }
                }
                break;
            case ControllerButtons.rightThumbStick_down:
                if (rawRightDirMag > 0) {
                    if ((rawRightDirAng > 157.5f && rawRightDirAng <= 180) || (rawRightDirAng < -157.5 && rawRightDirAng >= -180)) {
                        contains = true;
                    }
                }
                break;
            case ControllerButtons.rightThumbStick_left:
                if (rawRightDirMag > 0 && rawRightDirAng < -67.5f && rawRightDirAng >= -112.5f) {
                    contains = true;
                }
                break;
            case ControllerButtons.rightThumbStick_right:
                if (rawRightDirMag > 0 && rawRightDirAng > 67.5f && rawRightDirAng <= 112.5f) {
                    contains = true;
                }
                break;
            case ControllerButtons.rightThumbStick_click:
                if (buttons.Contains(CommandButtons.RSC)) {
                    contains = true;
                }
                break;
            // Face buttons are named by position: up is Y, down is A, left is X and right is B.
            case ControllerButtons.button_up:
                if (buttons.Contains(CommandButtons.Y)) {
                    contains = true;
                }
                break;
            case ControllerButtons.button_down:
                if (buttons.Contains(CommandButtons.A)) {
                    contains = true;
                }
                break;
            case ControllerButtons.button_left:
                if (buttons.Contains(CommandButtons.X)) {
                    contains = true;
                }
                break;
            case ControllerButtons.button_right:
                if (buttons.Contains(CommandButtons.B)) {
                    contains = true;
                }
                break;
            case ControllerButtons.button_start:
                if (buttons.Contains(CommandButtons.SRT)) {
                    contains = true;
                }
                break;
            case ControllerButtons.button_select:
                if (buttons.Contains(CommandButtons.SEL)) {
                    contains = true;
                }
                break;
            case ControllerButtons.sholder_leftButton:
                if (buttons.Contains(CommandButtons.LB)) {
                    contains = true;
                }
                break;
            case ControllerButtons.sholder_leftTrigger:
                if (buttons.Contains(CommandButtons.LT)) {
                    contains = true;
                }
                break;
            case ControllerButtons.sholder_rightButton:
                if (buttons.Contains(CommandButtons.RB)) {
                    contains = true;
                }
                break;
            case ControllerButtons.sholder_rightTrigger:
                if (buttons.Contains(CommandButtons.RT)) {
                    contains = true;
                }
                break;
            case ControllerButtons.button_confirm:
                // Unlike every other case, this reads Unity's input state at call time instead of
                // the stored snapshot. An old snapshot therefore answers with the current frame's
                // Submit button.
                if (Input.GetButton("Submit")) {
                    contains = true;
                }
                break;
            // Each ui_button case checks the CommandButtons ui_ entry of the same name.
            case ControllerButtons.ui_button_confirm:
                if (buttons.Contains(CommandButtons.ui_confirm)) {
                    contains = true;
                }
                break;
            case ControllerButtons.ui_button_cancel:
                if (buttons.Contains(CommandButtons.ui_cancel)) {
                    contains = true;
                }
                break;
            case ControllerButtons.ui_button_camp:
                if (buttons.Contains(CommandButtons.ui_camp)) {
                    contains = true;
                }
                break;
            case ControllerButtons.ui_button_equip:
                if (buttons.Contains(CommandButtons.ui_equip)) {
                    contains = true;
                }
                break;
            case ControllerButtons.ui_button_pet:
                if (buttons.Contains(CommandButtons.ui_pet)) {
                    contains = true;
                }
                break;
            case ControllerButtons.ui_button_vanUpgrade:
                if (buttons.Contains(CommandButtons.ui_vanUpgrade)) {
                    contains = true;
                }
                break;
        }

        return contains;
    }
    /// <summary>
    /// Every listed value is a direct lookup in buttons except Confirm and Cancel. Values not
    /// listed return false.
    /// </summary>
    public bool Contains(CommandButtons control) {
        bool contains = false;

        switch (control) {
            case CommandButtons.A:
                if (buttons.Contains(CommandButtons.A)) {
                    contains = true;
                }
                break;
            case CommandButtons.B:
                if (buttons.Contains(CommandButtons.B)) {
                    contains = true;
                }
                break;
            case CommandButtons.X:
                if (buttons.Contains(CommandButtons.X)) {
                    contains = true;
                }
                break;
            case CommandButtons.Y:
                if (buttons.Contains(CommandButtons.Y)) {
                    contains = true;
                }
                break;
            case CommandButtons.LB:
                if (buttons.Contains(CommandButtons.LB)) {
                    contains = true;
                }
                break;
            case CommandButtons.RB:
                if (buttons.Contains(CommandButtons.RB)) {
                    contains = true;
                }
                break;
            case CommandButtons.LT:
                if (buttons.Contains(CommandButtons.LT)) {
                    contains = true;
                }
                break;
            case CommandButtons.RT:
                if (buttons.Contains(CommandButtons.RT)) {
                    contains = true;
                }
                break;
            case CommandButtons.LSC:
                if (buttons.Contains(CommandButtons.LSC)) {
                    contains = true;
                }
                break;
            case CommandButtons.RSC:
                if (buttons.Contains(CommandButtons.RSC)) {
                    contains = true;
                }
                break;
            case CommandButtons.SEL:
                if (buttons.Contains(CommandButtons.SEL)) {
                    contains = true;
                }
                break;
            case CommandButtons.SRT:
                if (buttons.Contains(CommandButtons.SRT)) {
                    contains = true;
                }
                break;
            // Confirm is answered by A being held. A Confirm entry stored in buttons is not
            // checked.
            case CommandButtons.Confirm:
                if (buttons.Contains(CommandButtons.A)) {
                    contains = true;
                }
                break;
            // Cancel likewise means B, so a stored Cancel entry alone gives false.
            case CommandButtons.Cancel:
                if (buttons.Contains(CommandButtons.B)) {
                    contains = true;
                }
                break;
            case CommandButtons.ui_confirm:
                if (buttons.Contains(CommandButtons.ui_confirm)) {
                    contains = true;
                }
                break;
            case CommandButtons.ui_cancel:
                if (buttons.Contains(CommandButtons.ui_cancel)) {
                    contains = true;
                }
                break;
            case CommandButtons.ui_camp:
                if (buttons.Contains(CommandButtons.ui_camp)) {
                    contains = true;
                }
                break;
            case CommandButtons.ui_equip:
                if (buttons.Contains(CommandButtons.ui_equip)) {
                    contains = true;
                }
                break;
            case CommandButtons.ui_pet:
                if (buttons.Contains(CommandButtons.ui_pet)) {
                    contains = true;
                }
                break;
            case CommandButtons.ui_vanUpgrade:
                if (buttons.Contains(CommandButtons.ui_vanUpgrade)) {
                    contains = true;
                }
                break;
        }

        return contains;
    }
}
