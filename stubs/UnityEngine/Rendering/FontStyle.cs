// Stand-in for UnityEngine's FontStyle (the Unity engine is not available here).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0
    }
}
