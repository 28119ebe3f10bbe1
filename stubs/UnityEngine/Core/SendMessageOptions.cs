// Stand-in for UnityEngine.SendMessageOptions (the Unity engine is not available here).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
