// Stand-in for FMOD Studio's VCA (the FMOD runtime is not available here; nothing sounds).
namespace FMOD.Studio
{
    /// <summary>
    /// A handle on a VCA kept by RuntimeManager under its path, so every handle got for one path
    /// reads the volume last set through any of them. Volume starts at 1.
    /// </summary>
    public struct VCA
    {
        internal VCA(Level level)
        {
            this.level = level;
        }

        private readonly Level level;

        public RESULT getVolume(out float volume)
        {
            if (level == null)
            {
                volume = 0f;
                return RESULT.ERR_INVALID_HANDLE;
            }
            volume = level.volume;
            return RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            if (level == null) return RESULT.ERR_INVALID_HANDLE;
            level.volume = volume;
            return RESULT.OK;
        }

        internal sealed class Level
        {
            public float volume = 1f;
        }
    }
}
