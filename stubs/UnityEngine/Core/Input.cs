// Stand-in for UnityEngine.Input (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The legacy input: keys, as the host or a test sets them through Engine.SetKey. "Down" means
    /// pressed now and not in the frame before; it is latched at the start of each frame. No
    /// button, axis, mouse or touch is ever set here.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetButton(string buttonName) => false;

        public static bool GetButtonDown(string buttonName) => false;

        public static float GetAxis(string axisName) => 0f;

        public static float GetAxisRaw(string axisName) => 0f;

        public static bool GetMouseButtonDown(int button) => false;

        public static Touch[] touches => new Touch[0];

        public static int touchCount => 0;

        internal static void SetKey(KeyCode key, bool pressed) { if (pressed) keys.Add(key); else keys.Remove(key); }

        /// <summary>Start of a frame: what is held now and was not before is "down" for this frame.</summary>
        internal static void Latch()
        {
            keysDown.Clear();
            foreach (KeyCode key in keys)
                if (!keysBefore.Contains(key)) keysDown.Add(key);
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
        }

        internal static void Clear()
        {
            keys.Clear(); keysBefore.Clear(); keysDown.Clear();
        }
    }
}
