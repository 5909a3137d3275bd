// Engine stand-in: UnityEngine.SceneManagement (scene table, loading, unloading).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        public string name;
        public int buildIndex = -1;
        public bool isLoaded = true;
        public readonly List<Component> placed = new List<Component>();
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.isLoaded;
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.LiveGameObjects())
                if (go.transform.parentT == null && go.ownScene == data) list.Add(go);
            return list.ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, (int index, Type[] roots, Action<Scene> content)> table = new Dictionary<string, (int, Type[], Action<Scene>)>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frames)> pending = new List<(string, LoadSceneMode, AsyncOperation, int)>();
        internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
        static SceneData active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() => ResetScenes();

        internal static void Register(string name, Type[] roots, Action<Scene> content)
        {
            // Build indices follow registration order, and registering a name again keeps its
            // index; in Unity they come from the build settings list.
            int index = table.TryGetValue(name, out var old) ? old.index : table.Count;
            table[name] = (index, roots ?? new Type[0], content);
        }
        internal static bool IsRootOfOtherScene(Type type, SceneData scene)
        {
            foreach (var kv in table)
                if (kv.Key != scene?.name && Array.IndexOf(kv.Value.roots, type) >= 0) return true;
            return false;
        }

        internal static SceneData ActiveSceneData => active;
        internal static void ResetScenes()
        {
            loaded.Clear();
            pending.Clear();
            DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
            active = new SceneData("", -1);
            loaded.Add(active);
        }

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetActiveScene() => new Scene(active);
        public static Scene GetSceneByName(string name)
        {
            foreach (var s in loaded) if (s.name == name) return new Scene(s);
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Check(sceneName);
            pending.Add((sceneName, mode, null, 0));
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName)) return null;
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op, 0));
            return op;
        }
        static bool Check(string sceneName)
        {
            if (table.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the scene table.");
            return false;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data == null || !loaded.Contains(scene.data) || loaded.Count == 1) return null;
            var op = new AsyncOperation();
            op.progress = 0.5f;
            Engine.Post(() => { Unload(scene.data); op.Complete(); });
            return op;
        }

        // Runs at the start of a frame: a plain LoadScene loads now; an async load takes two frames and waits for allowSceneActivation.
        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                if (p.op != null)
                {
                    pending[0] = (p.name, p.mode, p.op, p.frames + 1);
                    p.op.progress = Math.Min(0.9f, 0.45f * (p.frames + 1));
                    if (p.frames < 1 || !p.op.allowSceneActivation) return;
                }
                pending.RemoveAt(0);
                Load(p.name, p.mode);
                p.op?.Complete();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) Unload(s);
            var scene = new SceneData(name, table[name].index);
            loaded.Add(scene);
            var old = active;
            if (mode == LoadSceneMode.Single || active == null || !loaded.Contains(active)) active = scene;
            // The scene's contents are made from the registered root types and content callback,
            // not read from a scene file as Unity does.
            SceneFiller.Build(scene, table[name].roots, table[name].content);
            if (old != active) activeSceneChanged?.Invoke(new Scene(old), new Scene(active));
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }

        static void Unload(SceneData scene)
        {
            if (!loaded.Contains(scene)) return;
            foreach (var go in new Scene(scene).GetRootGameObjects()) Engine.DestroyNow(go);
            loaded.Remove(scene);
            scene.isLoaded = false;
            if (active == scene && loaded.Count > 0) active = loaded[0];
            sceneUnloaded?.Invoke(new Scene(scene));
        }
    }
}
