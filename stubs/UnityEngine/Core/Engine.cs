// Part of the UnityEngine stand-in: the host-facing frame loop that Unity's player runs (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part, called by the host or a test. Step() runs one frame:
    ///  1. input latches its "down" states, FrameStarting is raised, async scene loads advance;
    ///  2. Start for every enabled behaviour on an active object not started yet;
    ///  3. fixed steps: FixedUpdate, WaitForFixedUpdate resumptions, Physics.Simulate() (one step
    ///     per frame at timeScale 1: fixed steps follow scaled time, none while timeScale is 0);
    ///  4. Update; 5. coroutines (null, WaitForSeconds, AsyncOperation waits); 6. Invoke timers;
    ///  7. LateUpdate; 8. WaitForEndOfFrame resumptions; 9. destruction of what Destroy queued
    ///     (delayed ones when due), OnApplicationQuit if Quit was asked; 10. time advances by 1/60 s.
    /// A behaviour not started yet gets Start just before its first FixedUpdate/Update/LateUpdate.
    /// Reset() destroys every object at once without sending messages, leaves one active scene
    /// named "", and resets time, input, preferences (read again from the file) and physics.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();

        internal static int frameIndex;    // number of Step calls so far
        static double fixedAccumulator;
        static bool quitSent;

        /// <summary>Set by Application.Quit: the host ends its loop.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Raised at the start of each frame, after Input latched its states.</summary>
        public static event Action FrameStarting;

        /// <summary>Raised by Reset, after the engine's own state is cleared.</summary>
        public static event Action Resetting;

        /// <summary>True while Step runs.</summary>
        internal static bool InFrame { get; private set; }

        // ---- the frame loop ------------------------------------------------------------------

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            frameIndex++;
            InFrame = true;
            try
            {
                Input.Latch();
                Raise(FrameStarting);
                SceneManager.RunPendingLoads();

                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.live && !b.destroyed) EnsureStarted(b);

                fixedAccumulator += Time.deltaTime;
                while (Time.fixedDeltaTime > 0f && fixedAccumulator + Time.Epsilon >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        SendToAll("FixedUpdate");
                        Coroutines.RunFixedUpdate();
                        Physics.Simulate();
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }

                SendToAll("Update");
                Coroutines.RunAfterUpdate();
                Invokes.Run();
                SendToAll("LateUpdate");
                // Unity destroys what Destroy queued after the update loop, before the frame is
                // rendered; end-of-frame waits resume after rendering.
                ProcessDestroyQueue();
                Coroutines.RunEndOfFrame();
                ProcessDestroyQueue();
                if (QuitRequested && !quitSent) SendQuit();
            }
            finally
            {
                InFrame = false;
            }
            Time.Advance();
            gameObjects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Raise(Action handlers)
        {
            try
            {
                handlers?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Messages.Send(b, "Start");
        }

        /// <summary>Sends a frame message to every live behaviour, starting it first if needed.</summary>
        static void SendToAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.live || b.destroyed) continue;
                EnsureStarted(b);
                if (b.live && !b.destroyed) Messages.Send(b, message);
            }
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            if (!InFrame && !quitSent) SendQuit();
        }

        static void SendQuit()
        {
            quitSent = true;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.destroyed) Messages.Send(b, "OnApplicationQuit");
        }

        // ---- host input ----------------------------------------------------------------------

        /// <summary>Holds (true) or releases (false) a key for Input.GetKeyDown from the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) => Input.SetKey(key, pressed);

        // ---- objects -------------------------------------------------------------------------

        internal static void Register(GameObject go) => gameObjects.Add(go);

        internal static void Register(MonoBehaviour b) => behaviours.Add(b);

        /// <summary>
        /// Brings a behaviour in line with its object: Awake the first time the object is active,
        /// OnEnable when it becomes active and enabled, OnDisable when it stops being so.
        /// </summary>
        internal static void UpdateState(MonoBehaviour b)
        {
            if (b.destroyed || b.gameObjectField == null) return;
            bool active = b.gameObjectField.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
                if (b.destroyed) return;
                active = b.gameObjectField.activeInHierarchy;
            }
            bool want = active && b.enabled;
            if (want && !b.live)
            {
                b.live = true;
                Messages.Send(b, "OnEnable");
            }
            else if (!want && b.live)
            {
                b.live = false;
                Messages.Send(b, "OnDisable");
            }
        }

        /// <summary>The object's activeInHierarchy may have changed: update it and its descendants.</summary>
        internal static void ActivationChanged(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root.transform, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is AudioSource source && source.isActiveAndEnabled) source.Enabled();
                    if (!(c is MonoBehaviour b) || b.destroyed || b.gameObjectField != go) continue;
                    UpdateState(b);
                    if (!go.activeInHierarchy) Coroutines.StopAll(b);
                }
            }
        }

        static void CollectTree(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObjectField);
            foreach (Transform child in t.children) CollectTree(child, into);
        }

        /// <summary>Objects of the type (or interface) on active GameObjects, in creation order.</summary>
        internal static List<Object> FindAll(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            bool gameObjectsToo = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in gameObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (gameObjectsToo) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                if (firstOnly && found.Count > 0) break;
            }
            return found;
        }

        // ---- destruction ---------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.timeD + Math.Max(0f, delay)));
        }

        /// <summary>Destroys what is due in the queue (and what their OnDestroy queues in turn).</summary>
        internal static void ProcessDestroyQueue()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach ((Object obj, double due) entry in destroyQueue.ToArray())
                {
                    if (entry.due > Time.timeD + Time.Epsilon) continue;
                    destroyQueue.Remove(entry);
                    if (!entry.obj.destroyed) DestroyNow(entry.obj);
                    any = true;
                }
            }
        }

        /// <summary>
        /// Destroys at once: a GameObject with its children and components (OnDisable for the
        /// enabled ones, then OnDestroy for those that had Awake), or one component.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go.transform, tree);
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject g in tree)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour b && !b.destroyed) scripts.Add(b);
                foreach (MonoBehaviour b in scripts) Disable(b);
                foreach (MonoBehaviour b in scripts)
                {
                    if (!b.awoken) continue;
                    b.awoken = false;
                    Messages.Send(b, "OnDestroy");
                }
                if (go.destroyed) return;
                go.transform.parentField?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                    {
                        b.awoken = false;
                        Messages.Send(b, "OnDestroy");
                    }
                }
                component.gameObjectField?.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Disable(MonoBehaviour b)
        {
            Coroutines.StopAll(b);
            Invokes.Cancel(b, null);
            if (!b.live) return;
            b.live = false;
            Messages.Send(b, "OnDisable");
        }

        // ---- reset ---------------------------------------------------------------------------

        /// <summary>Destroys every object at once without messages and puts the engine back to its start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            frameIndex = 0;
            fixedAccumulator = 0;
            InFrame = false;
            QuitRequested = false;
            quitSent = false;
            Time.ResetTime();
            SceneManager.ResetScenes();
            Input.Clear();
            PlayerPrefs.Reload();
            Application.ResetSettings();
            Screen.ResetScreen();
            Cursor.ResetCursor();
            Physics.ResetState();
            Raise(Resetting);
        }
    }
}
