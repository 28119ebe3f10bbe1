// Stand-in for UnityEngine.UI.Navigation (the Unity engine is not available here).
namespace UnityEngine.UI
{
    /// <summary>Where a move from a Selectable goes, per direction (set explicitly, as the game does).</summary>
    public struct Navigation
    {
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }
}
