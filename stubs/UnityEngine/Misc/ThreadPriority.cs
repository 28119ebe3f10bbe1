// Stand-in for UnityEngine's ThreadPriority (the Unity engine is not available here).
namespace UnityEngine
{
    public enum ThreadPriority
    {
        BelowNormal = 1,
        High = 4
    }
}
