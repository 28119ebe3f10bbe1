// Stand-in for FMOD for Unity's RuntimeManager (the FMOD integration is not available here; nothing sounds).
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>
    /// Makes event instances for any path (there are no banks to check them against) and keeps
    /// one VCA per path. Everything is forgotten when the engine is reset.
    /// </summary>
    public static class RuntimeManager
    {
        static RuntimeManager()
        {
            Engine.Resetting += () =>
            {
                vcas.Clear();
                startedEvents.Clear();
            };
        }

        private static readonly Dictionary<string, VCA.Level> vcas = new Dictionary<string, VCA.Level>();
        private static readonly List<string> startedEvents = new List<string>();

        public static FMOD.Studio.System StudioSystem
        {
            get { return new FMOD.Studio.System(); }
        }

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(path);
        }

        /// <summary>The VCA at this path; the same path always gives the same volume.</summary>
        public static VCA GetVCA(string path)
        {
            if (!vcas.TryGetValue(path, out VCA.Level level))
            {
                level = new VCA.Level();
                vcas.Add(path, level);
            }
            return new VCA(level);
        }

        /// <summary>The path of each event instance started since the last reset, in order (for tests).</summary>
        public static IReadOnlyList<string> StartedEvents
        {
            get { return startedEvents; }
        }

        internal static void NoteStarted(string path)
        {
            startedEvents.Add(path);
        }
    }
}
