// Stand-in for UnityEngine's AudioClip (the Unity engine is not available here): a named length of sound, never heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        // In seconds.
        public float length { get; private set; }

        // Made as Unity makes a clip from code; length = lengthSamples / frequency.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                length = frequency > 0 ? (float)lengthSamples / frequency : 0f
            };
        }
    }
}
