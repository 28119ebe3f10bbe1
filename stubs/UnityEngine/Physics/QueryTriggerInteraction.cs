// Stand-in for UnityEngine's QueryTriggerInteraction (the Unity engine is not available here).
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }
}
