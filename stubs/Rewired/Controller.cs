// Stand-in for Rewired's Controller (the Rewired input system is not available here).
namespace Rewired
{
    /// <summary>A device a player holds: its type and its id among devices of that type.</summary>
    public class Controller
    {
        internal Controller(ControllerType type, int id)
        {
            this.type = type;
            this.id = id;
        }

        public ControllerType type { get; }

        public int id { get; }
    }
}
