// Stand-in for UnityEngine's Canvas (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>Nothing is drawn here, so a canvas has nothing to bring up to date.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
