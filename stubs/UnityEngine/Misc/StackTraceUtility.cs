// Stand-in for UnityEngine's StackTraceUtility (the Unity engine is not available here).
namespace UnityEngine
{
    public static class StackTraceUtility
    {
        // The caller's stack, one frame a line.
        public static string ExtractStackTrace()
        {
            return new System.Diagnostics.StackTrace(1, true).ToString();
        }
    }
}
