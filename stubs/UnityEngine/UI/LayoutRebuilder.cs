// Stand-in for UnityEngine.UI.LayoutRebuilder (the Unity engine is not available here).
namespace UnityEngine.UI
{
    /// <summary>There is no automatic layout here, so rebuilding does nothing.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }

        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
