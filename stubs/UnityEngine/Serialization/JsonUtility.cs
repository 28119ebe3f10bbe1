// Stand-in for UnityEngine's JsonUtility (the Unity engine is not available here); hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: the public fields and [SerializeField] private fields (not [NonSerialized],
    /// not static or readonly) whose type is a primitive, string, enum (written as its number),
    /// [Serializable] class or struct, or a one-level array or List of those. Properties and
    /// dictionaries are left out. A field the JSON does not name keeps its initial value.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = Options(false);
        static readonly JsonSerializerOptions pretty = Options(true);

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            return JsonSerializer.Deserialize<T>(json, compact);
        }

        static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFieldsOnly);
            return new JsonSerializerOptions { WriteIndented = indented, TypeInfoResolver = resolver };
        }

        static void UnityFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;

            info.Properties.Clear();
            foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsNotSerialized || field.IsInitOnly) continue;
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                if (!Serializable(field.FieldType, true)) continue;

                FieldInfo f = field;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = f.GetValue;
                property.Set = f.SetValue;
                info.Properties.Add(property);
            }
        }

        static bool Serializable(Type type, bool collectionAllowed)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (type.IsArray)
                return collectionAllowed && type.GetArrayRank() == 1 && Serializable(type.GetElementType(), false);
            if (type.IsGenericType)
                return collectionAllowed && type.GetGenericTypeDefinition() == typeof(List<>)
                    && Serializable(type.GetGenericArguments()[0], false);
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            // Unity's own value types (Vector3, Color...) serialize their fields as well.
            return type.IsSerializable || (type.IsValueType && type.Namespace == "UnityEngine");
        }
    }
}
