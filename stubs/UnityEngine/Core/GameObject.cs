// Stand-in for UnityEngine.GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a name, a tag, a layer, an active flag and its components, the first
    /// of which is always its Transform (or RectTransform).
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal int sceneHandle;
        string tagField = "Untagged";

        /// <summary>
        /// A plain field with no range check, so any number is kept; Unity accepts only layers 0 to
        /// 31 and logs an error for any other value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            objectName = name;
            Transform t = new Transform();
            t.gameObjectField = this;
            components.Add(t);
            sceneHandle = SceneManager.CreationSceneHandle;
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public string tag
        {
            get => tagField;
            // Keeps any string and turns null into "Untagged", unlike Unity, which throws for a
            // tag not defined in its tag manager.
            set => tagField = value ?? "Untagged";
        }

        public bool CompareTag(string tag) => tagField == tag;

        /// <summary>The scene of its root object.</summary>
        public Scene scene => new Scene(transform.root.gameObject.sceneHandle);

        // ---- activation ----------------------------------------------------------------------

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parentField)
                    if (!t.gameObjectField.activeSelfField) return false;
                return true;
            }
        }

        /// <summary>Runs Awake (first time), OnEnable or OnDisable down the hierarchy as activeness changes.</summary>
        public void SetActive(bool value)
        {
            if (destroyed || activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this);
        }

        // ---- components ----------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds a component: serialized fields get Unity's defaults, then Awake and OnEnable run
        /// when the object is active. Adding a RectTransform turns the Transform into one.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            // A destroyed object gives null here, unlike Unity, which throws
            // MissingReferenceException.
            if (destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) SwapToRectTransform();
                return transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);

            // DisallowMultipleComponent is not checked, so a second component of such a type is
            // still added; Unity refuses to add it.
            Component c = (Component)NewComponent(componentType);
            c.gameObjectField = this;
            SerializedDefaults.Fill(c);
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.Register(mb);
                Engine.UpdateState(mb);
            }
            return c;
        }

        /// <summary>
        /// A new component of the type. A script class with no parameterless constructor (such as
        /// the AI states) is made as Unity makes it: none of its own constructors runs, only those
        /// of the engine's base classes.
        /// </summary>
        internal static object NewComponent(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type t = type.BaseType;
            while (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) t = t.BaseType;
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
            return c;
        }

        void SwapToRectTransform()
        {
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.gameObjectField = this;
            rt.localPositionField = old.localPositionField;
            rt.localRotationField = old.localRotationField;
            rt.localScaleField = old.localScaleField;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children)
            {
                child.parentField = rt;
                rt.children.Add(child);
            }
            old.children.Clear();
            components[0] = rt;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        /// <summary>On this object or a descendant, depth first; inactive objects only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
                foreach (Component c in components)
                    if (c is T t) return t;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObjectField.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
                foreach (Component c in components)
                    if (c is T t) list.Add(t);
            foreach (Transform child in transform.children)
                child.gameObjectField.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        /// <summary>On this object or an ancestor, nearest first; inactive objects only when asked.</summary>
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.parentField)
            {
                GameObject go = t.gameObjectField;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is T found) return found;
            }
            return default;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.parentField)
            {
                GameObject go = t.gameObjectField;
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is T found) list.Add(found);
            }
            return list.ToArray();
        }

        // ---- messages ------------------------------------------------------------------------

        /// <summary>
        /// Calls the named method (public or not, with no parameter or one that takes value) on
        /// every MonoBehaviour of this object, enabled or not, if the object is active.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    MethodInfo m = Messages.FindForValue(mb.GetType(), methodName, value);
                    if (m == null) continue;
                    received = true;
                    Messages.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----------------------------------------------------------------------------

        /// <summary>An active object by name, or by a path "a/b" of names from an ancestor ("/a/b": from a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.gameObjects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.objectName != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parentField;
                    match = t != null && t.gameObjectField.objectName == parts[i];
                }
                if (match && (!fromRoot || t.parentField == null)) return go;
            }
            return null;
        }

        /// <summary>
        /// An undefined tag just finds nothing and gives null, unlike Unity, which throws for it.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.gameObjects)
                if (!go.destroyed && go.tagField == tag && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here instead of Unity's exception.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.gameObjects)
                if (!go.destroyed && go.tagField == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
