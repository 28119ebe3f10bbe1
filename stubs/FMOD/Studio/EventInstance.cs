// Stand-in for FMOD Studio's EventInstance (the FMOD runtime is not available here; nothing sounds).
using FMODUnity;

namespace FMOD.Studio
{
    /// <summary>
    /// A handle on one event instance made by RuntimeManager.CreateInstance. It keeps what it is
    /// told (started, stopped, released, position, user data); a default or cleared handle is
    /// empty and every call on it returns ERR_INVALID_HANDLE, as the game's stop-then-clear
    /// pattern expects.
    /// </summary>
    public struct EventInstance
    {
        internal EventInstance(string path)
        {
            state = new State { path = path };
        }

        private State state;

        public RESULT start()
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.playing = true;
            RuntimeManager.NoteStarted(state.path);
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.playing = false;
            return RESULT.OK;
        }

        /// <summary>Marks the instance to be freed once it stops; the handle stays usable until then.</summary>
        public RESULT release()
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.released = true;
            return RESULT.OK;
        }

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.attributes = attributes;
            return RESULT.OK;
        }

        public RESULT setUserData(global::System.IntPtr userdata)
        {
            if (state == null) return RESULT.ERR_INVALID_HANDLE;
            state.userData = userdata;
            return RESULT.OK;
        }

        /// <summary>Empties this handle; the instance itself is not touched.</summary>
        public void clearHandle()
        {
            state = null;
        }

        private sealed class State
        {
            public string path;
            public bool playing;
            public bool released;
            public ATTRIBUTES_3D attributes;
            public global::System.IntPtr userData;
        }
    }
}
