// Stand-in for UnityEngine's ThreadPriority (the Unity engine is not available here).
namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
