// Stand-in for UnityEngine.SceneManagement.Scene (the Unity engine is not available here).
namespace UnityEngine.SceneManagement
{
    /// <summary>A handle to a scene the SceneManager has loaded (or had loaded).</summary>
    public struct Scene
    {
        internal readonly int handle;

        internal Scene(int handle) { this.handle = handle; }

        public string name => SceneManager.Info(handle)?.name;

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;

        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;

        public override bool Equals(object other) => other is Scene s && s.handle == handle;

        public override int GetHashCode() => handle;
    }
}
