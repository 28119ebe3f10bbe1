// Stand-in for UnityEngine's JsonUtility (the Unity engine is not available here); hands on to System.Text.Json.
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads the public fields, enums as their number, as Unity does for the save data's
    /// [Serializable] classes. A field the JSON does not name keeps its initial value.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, compact);
        }
    }
}
