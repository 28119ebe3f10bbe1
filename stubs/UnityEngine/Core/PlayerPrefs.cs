// Stand-in for UnityEngine.PlayerPrefs (the Unity engine is not available here).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Preferences kept in PlayerPrefs.json under Application.persistentDataPath. The file is read
    /// at the first use (and again after Engine.Reset) and written at every change.
    /// </summary>
    public static class PlayerPrefs
    {
        // key -> [kind ("int" or "float"), value]
        static Dictionary<string, string[]> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                {
                    string path = FilePath;
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) ?? new Dictionary<string, string[]>()
                        : new Dictionary<string, string[]>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
            => Values.TryGetValue(key, out string[] v) && v[0] == "int" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue)
            => Values.TryGetValue(key, out string[] v) && v[0] == "float" ? float.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        static void Set(string key, string kind, string value)
        {
            Values[key] = new[] { kind, value };
            Save();
        }

        /// <summary>Forgets what was read; the next use reads the file again (Engine.Reset).</summary>
        internal static void Reload() => values = null;
    }
}
