// Stand-in for UnityEngine's AudioSource (the Unity engine is not available here): keeps its clip, settings and play state; nothing sounds.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public float volume = 1f;

        public float spatialBlend;

        public bool loop;

        // As in Unity: the clip starts playing when the source is enabled (see Enabled).
        public bool playOnAwake = true;

        private bool started;
        private bool paused;
        // Seconds of the clip already played before the last (re)start.
        private float playedBefore;
        private float startedAt;

        // Sound plays in real time: it ignores Time.timeScale. A clip ends after its length unless it loops.
        public bool isPlaying
        {
            get
            {
                if (!started || paused || clip == null) return false;
                if (loop) return true;
                return Played() < clip.length;
            }
        }

        public void Play()
        {
            if (paused && started)
            {
                paused = false;
                startedAt = Time.unscaledTime;
                return;
            }
            started = clip != null;
            paused = false;
            playedBefore = 0f;
            startedAt = Time.unscaledTime;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            playedBefore = Played();
            paused = true;
        }

        public void Stop()
        {
            started = false;
            paused = false;
            playedBefore = 0f;
        }

        // Called by the engine when the source becomes active and enabled.
        internal void Enabled()
        {
            if (playOnAwake) Play();
        }

        private float Played() => playedBefore + (Time.unscaledTime - startedAt);

        // As Unity does: a new "One shot audio" object at the point plays the clip and is destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null) return;
            var gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Object.Destroy(gameObject, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
