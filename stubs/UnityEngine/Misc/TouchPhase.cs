// Stand-in for UnityEngine's TouchPhase (the Unity engine is not available here).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }
}
