// Stand-in for Rewired's AxisRange (the Rewired input system is not available here).
namespace Rewired
{
    public enum AxisRange
    {
        Full,
    }
}
