/// <summary>
/// The basic animations every character has; each name is that of its clip field in AnimationHandler
/// and Animation3DHandler. none at 0 makes an unset action inert.
/// </summary>
public enum CharacterBasicActions
{
    none,
    idle,
    walk,
    run,
    jump_squat,
    jump_up,
    fall,
    land,
    changeLane,
    block,
    beGrabbed,
    getHit,
    knockedback,
    grounded,
    standUp,
    tired,
    stunned,
    shocked,
    dead,
}
