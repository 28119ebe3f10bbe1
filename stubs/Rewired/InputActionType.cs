// Stand-in for Rewired's InputActionType (the Rewired input system is not available here).
namespace Rewired
{
    public enum InputActionType
    {
        Axis,
        Button,
    }
}
