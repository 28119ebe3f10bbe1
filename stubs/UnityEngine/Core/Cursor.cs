// Stand-in for UnityEngine.Cursor and CursorLockMode (the Unity engine is not available here).
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    /// <summary>Holds the lock state and visibility it is given.</summary>
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;

        public static bool visible { get; set; } = true;

        internal static void ResetCursor()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }
}
