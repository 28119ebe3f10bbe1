// Stand-in for UnityEngine's QualitySettings (the Unity engine is not available here): holds the value it is given.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
