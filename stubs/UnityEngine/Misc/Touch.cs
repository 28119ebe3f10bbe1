// Stand-in for UnityEngine's Touch (the Unity engine is not available here).
namespace UnityEngine
{
    public struct Touch
    {
        public TouchPhase phase { get; set; }

        public Vector2 position { get; set; }
    }
}
