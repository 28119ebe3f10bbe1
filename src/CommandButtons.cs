/// <summary>
/// Buttons that InputBuffer records in CommandInput.buttons and tapButtons: the pad buttons, the
/// actions of the game and the UI, and the four build shortcuts. any stands for every button, for
/// components that wait for any press.
/// </summary>
public enum CommandButtons
{
    A,
    B,
    X,
    Y,
    LB,
    RB,
    LT,
    RT,
    LSC,
    RSC,
    SEL,
    SRT,
    Confirm,
    Cancel,
    ui_confirm,
    ui_cancel,
    ui_camp,
    ui_equip,
    ui_pet,
    ui_vanUpgrade,
    shortcut_1,
    shortcut_2,
    shortcut_3,
    shortcut_4,
    any,
}
