// Part of the UnityEngine stand-in: what Object.Instantiate does (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate clones a GameObject with its children and components. Each component's
    /// serialized fields are copied (the engine's own components carry all their fields); references to GameObjects and components inside the cloned
    /// hierarchy are pointed at the clones, also inside arrays, List&lt;T&gt; and serializable
    /// plain classes and structs, which are deep-copied as Unity's serializer would. Other
    /// references (objects outside, dictionaries, delegates, ...) are shared. The clone is named
    /// after the original plus "(Clone)"; Awake and OnEnable then run on it as on AddComponent.
    /// Any other Object (a Material, a Sprite, ...) is copied field for field.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> componentFieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> allFieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> walkCache = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.objectName = original.objectName + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.objectName = source.objectName + "(Clone)";

            foreach (var (_, to) in pairs) CopyFields(to, map);

            Transform ct = clone.transform, st = source.transform;
            if (parent != null)
            {
                ct.parentField = parent;
                parent.children.Add(ct);
            }
            else
            {
                clone.sceneHandle = SceneManager.CreationSceneHandle;
            }
            if (position.HasValue)
            {
                ct.position = position.Value;
                ct.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                ct.position = st.position;
                ct.rotation = st.rotation;
                if (parent != null)
                {
                    Vector3 ws = st.lossyScale, ps = parent.lossyScale;
                    ct.localScale = new Vector3(ps.x == 0f ? 0f : ws.x / ps.x, ps.y == 0f ? 0f : ws.y / ps.y, ps.z == 0f ? 0f : ws.z / ps.z);
                }
            }

            Engine.ActivationChanged(clone);
            return (Object)map[original];
        }

        /// <summary>Makes the GameObjects, transforms and components of the copy (fields not yet remapped).</summary>
        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = new GameObject(source.objectName);
            go.activeSelfField = source.activeSelfField;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;

            Transform st = source.transform;
            if (st is RectTransform srt)
            {
                go.AddComponent(typeof(RectTransform));
                ((RectTransform)go.transform).CopyRectFrom(srt);
            }
            Transform ct = go.transform;
            ct.localPositionField = st.localPositionField;
            ct.localRotation = st.localRotationField;
            ct.localScaleField = st.localScaleField;
            map[st] = ct;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)c.ShallowCopy();
                ResetUnserialized(copy);
                copy.gameObjectField = go;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = mb.live = false;
                    Engine.Register(mb);
                }
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }

            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObjectField, map, pairs);
                childCopy.transform.parentField = ct;
                ct.children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>
        /// A script's fields that Unity does not serialize (private, [NonSerialized], readonly, or of
        /// a type such as a Dictionary) are not carried over: the copy has them as a new instance of
        /// the script would, from its field initializers.
        /// </summary>
        static void ResetUnserialized(Component copy)
        {
            Type type = copy.GetType();
            object fresh = null;
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    Type ft = f.FieldType;
                    bool serialized = !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !ft.IsInterface && ft != typeof(object) && !typeof(Delegate).IsAssignableFrom(ft)
                        && (!ft.IsGenericType || ft.GetGenericTypeDefinition() == typeof(List<>));
                    if (serialized) continue;
                    fresh ??= GameObject.NewComponent(type);
                    f.SetValue(copy, f.GetValue(fresh));
                }
        }

        /// <summary>The fields a component copy carries: those of its class and bases below the engine's own.</summary>
        static FieldInfo[] ComponentFields(Type type)
        {
            if (componentFieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(Declared));
            fields = list.ToArray();
            componentFieldCache[type] = fields;
            return fields;
        }

        static FieldInfo[] AllFields(Type type)
        {
            if (allFieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) list.AddRange(t.GetFields(Declared));
            fields = list.ToArray();
            allFieldCache[type] = fields;
            return fields;
        }

        static void CopyFields(Component copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in ComponentFields(copy.GetType()))
            {
                if (!NeedsWalk(f.FieldType) && !(f.FieldType == typeof(object))) continue;
                object value = f.GetValue(copy);
                object copied = CopyValue(value, map);
                if (!ReferenceEquals(value, copied) || (value != null && value.GetType().IsValueType)) f.SetValue(copy, copied);
            }
        }

        /// <summary>The value as the copy holds it: remapped, deep-copied or shared.</summary>
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object uo) return map.TryGetValue(uo, out object mapped) ? mapped : uo;
            Type type = value.GetType();
            if (!NeedsWalk(type)) return value;
            if (!type.IsValueType && map.TryGetValue(value, out object done)) return done;

            if (value is Array array)
            {
                if (array.Rank != 1) return value;
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList newList = (IList)Activator.CreateInstance(type, list.Count);
                map[value] = newList;
                foreach (object item in list) newList.Add(CopyValue(item, map));
                return newList;
            }
            if (type.IsValueType)
            {
                // value is a boxed copy already: remap its fields in place
                foreach (FieldInfo f in AllFields(type)) f.SetValue(value, CopyValue(f.GetValue(value), map));
                return value;
            }
            if (SerializedDefaults.IsPlainSerializable(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                foreach (FieldInfo f in AllFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        /// <summary>Whether values of the type may hold something to remap or deep-copy.</summary>
        static bool NeedsWalk(Type type)
        {
            if (walkCache.TryGetValue(type, out bool walk)) return walk;
            walkCache[type] = false; // guards recursive structs while computing
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type)) walk = false;
            else if (typeof(Object).IsAssignableFrom(type) || type.IsArray || type == typeof(object) || type.IsInterface) walk = true;
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) walk = true;
            else if (type.IsValueType)
            {
                walk = false;
                foreach (FieldInfo f in AllFields(type))
                    if (NeedsWalk(f.FieldType)) walk = true;
            }
            else walk = SerializedDefaults.IsPlainSerializable(type) || !type.IsSealed;
            walkCache[type] = walk;
            return walk;
        }
    }
}
