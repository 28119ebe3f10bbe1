// Stand-in for UnityEngine's AnimationCurve (the Unity engine is not available here): linear between its keys, clamped outside them.
using System;

namespace UnityEngine
{
    public class AnimationCurve
    {
        private Keyframe[] keyframes;

        public AnimationCurve(params Keyframe[] keys)
        {
            keyframes = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(keyframes, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (keyframes.Length == 0) return 0f;
            if (time <= keyframes[0].time) return keyframes[0].value;
            var last = keyframes[keyframes.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < keyframes.Length; i++)
            {
                var b = keyframes[i];
                if (time > b.time) continue;
                var a = keyframes[i - 1];
                float span = b.time - a.time;
                if (span <= 0f) return b.value;
                // Unity eases between keys built by Keyframe(time, value), whose tangents are
                // flat; here midway gives the average.
                return a.value + (b.value - a.value) * ((time - a.time) / span);
            }
            return last.value;
        }
    }
}
