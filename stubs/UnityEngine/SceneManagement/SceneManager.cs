// Stand-in for UnityEngine.SceneManagement.SceneManager (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes by name. Scene contents are not stored: the host or a test builds the objects a
    /// scene holds (new objects belong to the active scene, or, while sceneLoaded is raised, to
    /// the scene being loaded). LoadScene(name) destroys the objects of the scenes it leaves at
    /// the end of the frame (at once when called between frames), except those moved to the
    /// "DontDestroyOnLoad" scene, makes name the active scene, prints "scene loaded: NAME" and
    /// raises sceneLoaded. LoadSceneAsync loads on a later frame (see RunPendingLoads). An additive load keeps the other
    /// scenes and the active scene; unloading the active scene makes the first remaining one active.
    /// After Engine.Reset there is one active scene named "" (empty).
    /// </summary>
    public static class SceneManager
    {
        internal sealed class SceneInfo
        {
            public int handle;
            public string name;
            public bool loaded;
        }

        static readonly Dictionary<int, SceneInfo> scenes = new Dictionary<int, SceneInfo>();
        static readonly List<SceneInfo> loadedScenes = new List<SceneInfo>();
        static int nextHandle;
        static SceneInfo active;
        static SceneInfo dontDestroyOnLoad;
        static SceneInfo beingLoaded;
        static readonly List<(AsyncOperation op, string name, LoadSceneMode mode)> pendingLoads = new List<(AsyncOperation, string, LoadSceneMode)>();

        /// <summary>Raised after a scene is loaded; objects created in a handler belong to that scene.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() => ResetScenes();

        internal static SceneInfo Info(int handle) => scenes.TryGetValue(handle, out SceneInfo info) ? info : null;

        internal static int CreationSceneHandle => (beingLoaded ?? active).handle;

        internal static int DontDestroyOnLoadHandle => dontDestroyOnLoad.handle;

        public static Scene GetActiveScene() => new Scene(active.handle);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneInfo leaving in loadedScenes) leaving.loaded = false;
                foreach (GameObject go in Engine.gameObjects.ToArray())
                {
                    if (go.destroyed || go.transform.parentField != null) continue;
                    SceneInfo scene = Info(go.sceneHandle);
                    if (scene != null && scene != dontDestroyOnLoad && !scene.loaded) Engine.QueueDestroy(go, 0f);
                }
                loadedScenes.Clear();
            }
            SceneInfo loaded = NewScene(sceneName);
            if (mode == LoadSceneMode.Single || active == null) active = loaded;
            if (!Engine.InFrame) Engine.ProcessDestroyQueue();

            Console.WriteLine("scene loaded: " + sceneName);
            SceneInfo outer = beingLoaded;
            beingLoaded = loaded;
            try
            {
                sceneLoaded?.Invoke(new Scene(loaded.handle), mode);
            }
            finally
            {
                beingLoaded = outer;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add((op, sceneName, mode));
            return op;
        }

        /// <summary>At the start of each frame: a pending load reaches progress 0.9; one whose
        /// allowSceneActivation is true is then loaded as LoadScene does and completed.</summary>
        internal static void RunPendingLoads()
        {
            foreach ((AsyncOperation op, string name, LoadSceneMode mode) load in pendingLoads.ToArray())
            {
                load.op.progress = 0.9f;
                if (!load.op.allowSceneActivation) continue;
                pendingLoads.Remove(load);
                LoadScene(load.name, load.mode);
                load.op.Complete();
            }
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneInfo info = loadedScenes.Find(s => s.name == sceneName);
            return info == null ? null : Unload(info);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneInfo info = Info(scene.handle);
            return info == null || !info.loaded ? null : Unload(info);
        }

        /// <summary>Destroys the scene's objects (end of frame); Unity refuses to unload the last loaded scene.</summary>
        static AsyncOperation Unload(SceneInfo info)
        {
            if (loadedScenes.Count <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + info.name + " is not supported.");
                return null;
            }
            info.loaded = false;
            loadedScenes.Remove(info);
            if (active == info) active = loadedScenes[0];
            foreach (GameObject go in Engine.gameObjects.ToArray())
                if (!go.destroyed && go.transform.parentField == null && go.sceneHandle == info.handle) Engine.QueueDestroy(go, 0f);
            if (!Engine.InFrame) Engine.ProcessDestroyQueue();
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static SceneInfo NewScene(string name)
        {
            SceneInfo info = new SceneInfo { handle = ++nextHandle, name = name, loaded = true };
            scenes[info.handle] = info;
            loadedScenes.Add(info);
            return info;
        }

        /// <summary>Engine.Reset: one active scene named "" and an empty DontDestroyOnLoad scene.</summary>
        internal static void ResetScenes()
        {
            scenes.Clear();
            loadedScenes.Clear();
            pendingLoads.Clear();
            beingLoaded = null;
            active = NewScene("");
            dontDestroyOnLoad = new SceneInfo { handle = ++nextHandle, name = "DontDestroyOnLoad", loaded = true };
            scenes[dontDestroyOnLoad.handle] = dontDestroyOnLoad;
        }
    }
}
