// Stand-in for UnityEngine.Rendering.ShadowCastingMode (the Unity engine is not available here).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        On = 1
    }
}
