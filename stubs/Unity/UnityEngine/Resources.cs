// Engine stand-in: Resources (data files under Engine.ResourcesPath, otherwise blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };

        internal static void ClearCache() { lock (cache) cache.Clear(); }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue((path, type), out var hit) && Object.Alive(hit)) return hit;
                var o = Create(path, type);
                if (o != null) cache[(path, type)] = o;
                return o;
            }
        }

        // Missing art: a folder of blank placeholder files under ResourcesPath gives one blank asset per file, in name order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Engine.ResourcesPath, path);
            if (!typeof(Sprite).IsAssignableFrom(typeof(T)) && !typeof(Texture).IsAssignableFrom(typeof(T)) || !Directory.Exists(dir)) return new T[0];
            var files = Directory.GetFiles(dir);
            Array.Sort(files, (a, b) => a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b));
            return Array.ConvertAll(files, f =>
            {
                var asset = (T)Activator.CreateInstance(typeof(T), true);
                asset.name = Path.GetFileNameWithoutExtension(f);
                return asset;
            });
        }

        static string FindFile(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                var f = Path.Combine(Engine.ResourcesPath, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static Object Create(string path, Type type)
        {
            string leaf = Path.GetFileName(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var f = FindFile(path, textExtensions);
                if (f != null) return new TextAsset(File.ReadAllBytes(f)) { name = leaf };
                // A missing text file gives an empty TextAsset and a warning here, where Unity's
                // Load returns null when no asset sits at the path.
                if (type == typeof(TextAsset))
                {
                    Debug.LogWarning("Resources: no data file for '" + path + "'");
                    return new TextAsset("") { name = leaf };
                }
            }
            // A ScriptableObject is made even when no JSON file exists, and a missing GameObject,
            // component or other asset becomes a blank placeholder, where Unity returns null.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = leaf;
                var f = FindFile(path, ".json");
                if (f != null) JsonConvert.PopulateObject(File.ReadAllText(f), so, new JsonSerializerSettings { ContractResolver = FieldResolver.Instance });
                return so;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
                return new GameObject(leaf, true) { placeholder = true };
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var go = new GameObject(leaf, true) { placeholder = true };
                return Engine.AddToPlaceholder(go, type);
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = leaf;
                return asset;
            }
            return null;
        }

        // Reads the fields Unity would serialize: public ones and [SerializeField] ones.
        sealed class FieldResolver : DefaultContractResolver
        {
            public static readonly FieldResolver Instance = new FieldResolver();
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }
    }
}
