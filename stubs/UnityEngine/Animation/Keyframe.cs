// Stand-in for UnityEngine's Keyframe (the Unity engine is not available here).
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }

        public float value { get; set; }

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }
}
