// Part of the UnityEngine stand-in: the values Unity's serializer gives a component's fields (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// A component made in a Unity scene never has a null string, array, List or serializable
    /// plain-class field: the serializer gives "", an empty array or list, or a new instance
    /// (nested likewise). AddComponent does the same here. Values set by field initializers stay;
    /// only nulls are filled. A serialized field is public or [SerializeField], not static, not
    /// readonly, not [NonSerialized].
    /// </summary>
    internal static class SerializedDefaults
    {
        const int MaxDepth = 7;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static void Fill(Component component) => FillFields(component, component.GetType(), 0, new List<Type>());

        /// <summary>The serialized fields of a type and its bases, up to Component.</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static void FillFields(object target, Type type, int depth, List<Type> path)
        {
            path.Add(type);
            foreach (FieldInfo f in SerializedFields(type))
            {
                object value = f.GetValue(target);
                object filled = FillValue(value, f.FieldType, depth, path);
                if (!ReferenceEquals(value, filled) || f.FieldType.IsValueType) f.SetValue(target, filled);
            }
            path.RemoveAt(path.Count - 1);
        }

        /// <summary>The value with its nulls filled (a new value when it was null itself).</summary>
        static object FillValue(object value, Type type, int depth, List<Type> path)
        {
            if (type == typeof(string)) return value ?? "";
            if (type.IsArray)
            {
                if (type.GetArrayRank() != 1) return value;
                Type element = type.GetElementType();
                if (value == null) return IsSerializedElement(element) ? Array.CreateInstance(element, 0) : null;
                if (IsFillable(element) && depth < MaxDepth)
                {
                    Array array = (Array)value;
                    for (int i = 0; i < array.Length; i++) array.SetValue(FillValue(array.GetValue(i), element, depth + 1, path), i);
                }
                return value;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                if (value == null) return IsSerializedElement(element) ? Activator.CreateInstance(type) : null;
                if (IsFillable(element) && depth < MaxDepth)
                {
                    IList list = (IList)value;
                    for (int i = 0; i < list.Count; i++) list[i] = FillValue(list[i], element, depth + 1, path);
                }
                return value;
            }
            if (IsPlainSerializable(type))
            {
                if (depth >= MaxDepth) return value;
                if (value == null)
                {
                    if (type.IsClass && path.Contains(type)) return null; // a cycle: stop here
                    value = NewInstance(type);
                }
                FillFields(value, type, depth + 1, path);
                return value;
            }
            return value;
        }

        /// <summary>
        /// Unity serializes an array or List only of primitives, enums, strings, its own types and
        /// objects, or [Serializable] classes; not of other classes, nor nested arrays or lists,
        /// which then stay null.
        /// </summary>
        static bool IsSerializedElement(Type type)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) return false;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            string ns = type.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || IsPlainSerializable(type);
        }

        static bool IsFillable(Type type)
            => type == typeof(string) || IsPlainSerializable(type)
               || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));

        /// <summary>A [Serializable] class or struct of the game's (not a UnityEngine.Object, not from System).</summary>
        internal static bool IsPlainSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type.IsInterface || type.IsAbstract || type.IsArray || type.IsPointer) return false;
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            string ns = type.Namespace ?? "";
            return ns != "System" && !ns.StartsWith("System.");
        }

        internal static object NewInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
