// Stand-in for Rewired's ModifierKey (the Rewired input system is not available here).
namespace Rewired
{
    public enum ModifierKey
    {
        None,
    }
}
