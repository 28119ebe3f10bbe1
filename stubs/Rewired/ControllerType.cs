// Stand-in for Rewired's ControllerType (the Rewired input system is not available here).
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
    }
}
