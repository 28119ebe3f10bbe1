// Stand-in for UnityEngine.Input (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The legacy input, as the host or a test sets it through Engine.SetKey, SetButton, SetAxis,
    /// SetMouseButton and SetMousePosition. "Down" means pressed now and not in the frame before;
    /// it is latched at the start of each frame. Axes are not smoothed (GetAxis = GetAxisRaw).
    /// There are no touches.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsBefore = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly HashSet<int> mouse = new HashSet<int>(), mouseBefore = new HashSet<int>(), mouseDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);

        public static Touch[] touches => new Touch[0];

        public static int touchCount => 0;

        internal static void SetKey(KeyCode key, bool pressed) { if (pressed) keys.Add(key); else keys.Remove(key); }

        internal static void SetButton(string name, bool pressed) { if (pressed) buttons.Add(name); else buttons.Remove(name); }

        internal static void SetMouseButton(int button, bool pressed) { if (pressed) mouse.Add(button); else mouse.Remove(button); }

        internal static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>Start of a frame: what is held now and was not before is "down" for this frame.</summary>
        internal static void Latch()
        {
            Latch(keys, keysBefore, keysDown);
            Latch(buttons, buttonsBefore, buttonsDown);
            Latch(mouse, mouseBefore, mouseDown);
        }

        static void Latch<T>(HashSet<T> now, HashSet<T> before, HashSet<T> down)
        {
            down.Clear();
            foreach (T item in now)
                if (!before.Contains(item)) down.Add(item);
            before.Clear();
            before.UnionWith(now);
        }

        internal static void Clear()
        {
            keys.Clear(); keysBefore.Clear(); keysDown.Clear();
            buttons.Clear(); buttonsBefore.Clear(); buttonsDown.Clear();
            mouse.Clear(); mouseBefore.Clear(); mouseDown.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
