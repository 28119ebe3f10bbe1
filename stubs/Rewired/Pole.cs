// Stand-in for Rewired's Pole (the Rewired input system is not available here).
namespace Rewired
{
    /// <summary>Which side of an axis action a binding drives.</summary>
    public enum Pole
    {
        Positive,
        Negative,
    }
}
