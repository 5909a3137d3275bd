// Engine stand-in: PlayerPrefs, kept in a JSON file under the persistent data folder (written on every change).
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static JObject prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json");

        static JObject Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                loadedFrom = FilePath;
                prefs = File.Exists(loadedFrom) ? JObject.Parse(File.ReadAllText(loadedFrom)) : new JObject();
                return prefs;
            }
        }

        internal static void Unload() { lock (gate) prefs = null; }

        public static void Save()
        {
            lock (gate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, Prefs.ToString(Formatting.Indented));
            }
        }

        /// <summary>
        /// Every change writes the whole file to disk at once, unlike Unity, which keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, JToken value) { lock (gate) Prefs[key] = value; Save(); }
        static JToken Get(string key, JTokenType type)
        {
            lock (gate) return Prefs.TryGetValue(key, out var v) && v.Type == type ? v : null;
        }

        public static void SetInt(string key, int value) => Set(key, new JValue((long)value));
        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, JTokenType.Integer)?.Value<int>() ?? defaultValue;
        public static float GetFloat(string key, float defaultValue) => Get(key, JTokenType.Float)?.Value<float>() ?? defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, JTokenType.String)?.Value<string>() ?? defaultValue;
        public static bool HasKey(string key) { lock (gate) return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) Prefs.Remove(key); Save(); }
    }
}
