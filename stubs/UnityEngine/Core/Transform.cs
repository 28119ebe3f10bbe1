// Stand-in for UnityEngine.Transform (the Unity engine is not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of a GameObject, local to its parent, and the hierarchy.
    /// World values are composed through the parents (world rotation = parent rotation * local).
    /// foreach over a Transform visits its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionField = Vector3.zero;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        // localEulerAngles reads back what was set, as long as the rotation was not changed otherwise.
        Vector3 eulerHint;
        bool hasEulerHint;

        internal Transform() { }

        // ---- local values --------------------------------------------------------------------

        public Vector3 localPosition
        {
            get => localPositionField;
            set => localPositionField = value;
        }

        public Quaternion localRotation
        {
            get => localRotationField;
            set
            {
                localRotationField = value;
                hasEulerHint = false;
            }
        }

        public Vector3 localScale
        {
            get => localScaleField;
            set => localScaleField = value;
        }

        public Vector3 localEulerAngles
        {
            get => hasEulerHint ? eulerHint : localRotationField.eulerAngles;
            set
            {
                localRotationField = Quaternion.Euler(value);
                eulerHint = value;
                hasEulerHint = true;
            }
        }

        // ---- world values --------------------------------------------------------------------

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRotationField * Vector3.Scale(localScaleField, point) + localPositionField;
            return parentField == null ? p : parentField.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentField == null ? point : parentField.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotationField) * (p - localPositionField);
            return new Vector3(Divide(p.x, localScaleField.x), Divide(p.y, localScaleField.y), Divide(p.z, localScaleField.z));
        }

        static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Turns by angle degrees about an axis of the object's own space.</summary>
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotationField * Quaternion.AngleAxis(angle, axis);

        /// <summary>Turns by Euler angles in the object's own space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotationField * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, worldUp);
        }

        // ---- hierarchy -----------------------------------------------------------------------

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentField != null) t = t.parentField;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>
        /// Moves under parent (null: to the root of its scene) as the last child; with
        /// worldPositionStays the world position, rotation and scale are kept.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentField || destroyed) return;
            for (Transform t = parent; t != null; t = t.parentField)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of its own children.");
                    return;
                }
            }
            bool wasActive = gameObjectField.activeInHierarchy;
            int sceneHandle = root.gameObjectField.sceneHandle;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            parentField?.children.Remove(this);
            parentField = parent;
            if (parent != null) parent.children.Add(this);
            else gameObjectField.sceneHandle = sceneHandle;

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if (parent == null) localScaleField = worldScale;
                else
                {
                    Vector3 ps = parent.lossyScale;
                    localScaleField = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
                }
            }
            if (wasActive != gameObjectField.activeInHierarchy) Engine.ActivationChanged(gameObjectField);
        }

        /// <summary>A direct child by name, or a path "a/b" of names down the hierarchy.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.gameObjectField.objectName == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return; // root order is not kept by the stand-in
            List<Transform> list = parentField.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Visits the children by index, as Unity does (a child moved away during the loop shifts the rest).</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }
}
