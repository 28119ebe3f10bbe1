// Stand-in for UnityEngine's immediate-mode GUI (the Unity engine is not available here): draws nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }
}
