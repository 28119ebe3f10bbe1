// Stand-in for Rewired's InputAction (the Rewired input system is not available here).
namespace Rewired
{
    /// <summary>
    /// An action known by name. It is a Button until it is read or moved as an axis, then an
    /// Axis. Its descriptive name is its name; the pole names are empty.
    /// </summary>
    public sealed class InputAction
    {
        internal InputAction(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        internal readonly int id;
        internal readonly string name;

        public InputActionType type { get; internal set; } = InputActionType.Button;

        public string descriptiveName
        {
            get { return name; }
        }

        public string positiveDescriptiveName
        {
            get { return ""; }
        }

        public string negativeDescriptiveName
        {
            get { return ""; }
        }
    }
}
