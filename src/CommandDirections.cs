/// <summary>
/// A stick or D-pad direction in eight sectors. Neutral sits at 0, so a new CommandInput reads as no
/// direction; Pressed marks a right-stick click.
/// </summary>
public enum CommandDirections
{
    Neutral,
    Up,
    Down,
    Left,
    Right,
    LeftUp,
    LeftDown,
    RightUp,
    RightDown,
    Pressed,
}
