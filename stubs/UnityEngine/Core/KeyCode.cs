// Stand-in for UnityEngine.KeyCode (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>The keys the scripts ask about, with Unity's numbers.</summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        KeypadEnter = 271,
        F1 = 282
    }
}
