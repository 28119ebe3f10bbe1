/// <summary>
/// The easing curves that Easing.Ease knows; each name says its curve and its direction.
/// </summary>
public enum EaseTransition
{
    QuadraticEaseIn,
    CubicEaseIn,
    CubicEaseOut,
    SineEaseIn,
    BackEaseInOut,
}
