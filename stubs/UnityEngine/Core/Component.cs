// Stand-in for UnityEngine.Component (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    /// <summary>A part of a GameObject; the lookups go to its GameObject.</summary>
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject => gameObjectField;

        public Transform transform => gameObjectField?.transform;

        public string tag
        {
            get => gameObjectField.tag;
            // Any tag string is passed on and kept (see GameObject.tag), unlike Unity, which
            // throws when the tag is not defined in its tag manager.
            set => gameObjectField.tag = value;
        }

        internal override string GetName() => gameObjectField != null ? gameObjectField.objectName : objectName;

        internal override void SetName(string value)
        {
            if (gameObjectField != null) gameObjectField.objectName = value;
            else objectName = value;
        }

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();

        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);

        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObjectField.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectField.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObjectField.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectField.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();

        public T GetComponentInParent<T>(bool includeInactive) => gameObjectField.GetComponentInParent<T>(includeInactive);

        public T[] GetComponentsInParent<T>() => gameObjectField.GetComponentsInParent<T>();

        public T[] GetComponentsInParent<T>(bool includeInactive) => gameObjectField.GetComponentsInParent<T>(includeInactive);
    }
}
