// Stand-in for UnityEngine's TrailRenderer (the Unity engine is not available here): holds its values, draws nothing.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public bool emitting = true;

        public float time = 5f;

        public void Clear()
        {
        }
    }
}
