// Stand-in for Rewired's ControllerStatusChangedEventArgs (the Rewired input system is not available here).
namespace Rewired
{
    /// <summary>What a controller connect or disconnect event carries; none is ever raised here.</summary>
    public sealed class ControllerStatusChangedEventArgs
    {
        internal ControllerStatusChangedEventArgs()
        {
        }
    }
}
