// Stand-in for UnityEngine.Video.VideoPlayer (the Unity engine is not available here): keeps its clip and play state, shows nothing.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        private bool playing;

        public VideoClip clip;

        // Plays until stopped: no clip length is known here.
        public bool isPlaying => playing && clip != null;

        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
