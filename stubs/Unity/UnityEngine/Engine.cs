// Engine stand-in: the frame driver (stand-in-only `Engine`), lifecycle messages and the main-thread SynchronizationContext.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static string PersistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static event Action OnFrame;
        // Host names that a setting points elsewhere (e.g. at this machine): name -> "host:port".
        public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> HostAliases =
            new System.Collections.Concurrent.ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal static string Redirect(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !HostAliases.TryGetValue(uri.Host, out var to)) return url;
            return uri.Scheme + "://" + to + uri.PathAndQuery;
        }
        public static event Action OnReset;   // stand-in packages (tweens, timers) clear their state here

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly MainThreadContext context = new MainThreadContext();
        internal static int suspendLifecycle;
        internal static readonly List<Component> pendingLifecycle = new List<Component>();
        internal static Thread mainThread;
        static volatile bool quitRequested;

        public static void RegisterScene(string name, params Type[] rootComponents) => SceneManager.Register(name, rootComponents, null);
        // content: the scene's own data that a scene file would hold (list elements, inspector values), set before Awake.
        public static void RegisterScene(string name, Action<Scene> content, params Type[] rootComponents) => SceneManager.Register(name, rootComponents, content);
        // Places a component of that type on a new child of parent, its references filled as the scene's objects are.
        public static Component Place(Type type, Component parent)
        {
            var scene = parent.transform.root.gameObject.ownScene;
            var go = new GameObject(type.Name);
            go.transform.SetParent(parent.transform, false);
            var comp = go.AddComponent(type);
            scene.placed.Add(comp);
            SceneFiller.Fill(comp, scene, 0);
            return comp;
        }

        public static void Step()
        {
            EnsureMainThread();
            Time.BeginFrame();
            Input.NextFrame();
            SceneManager.ProcessPending();
            foreach (var b in Snapshot())
                if (!b.started && b.awoken && b.enableCalled && Alive(b) && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Unity may run FixedUpdate zero or several times a frame at a fixed time step; here
            // it runs exactly once per Step.
            Send("FixedUpdate");
            Triggers.Step();
            Send("Update");
            context.Pump();
            Send("LateUpdate");
            // Unity resumes yield null and WaitForSeconds waits after Update and before
            // LateUpdate; here they resume after LateUpdate.
            Coroutines.Step(false);
            Coroutines.RunInvokes();
            try { OnFrame?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            Coroutines.Step(true);
            ProcessDestroys();
        }

        public static bool RunUntil(Func<bool> done, double timeoutSeconds)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                if (done()) return true;
                if (sw.Elapsed.TotalSeconds >= timeoutSeconds) return false;
                Frame();
            }
        }

        public static void Run()
        {
            quitRequested = false;
            while (!quitRequested) Frame();
            // Only OnApplicationQuit is sent when Run ends, and objects are not destroyed, so
            // OnDisable and OnDestroy do not follow as they do when a Unity player quits.
            foreach (var b in Snapshot()) if (Alive(b) && b.awoken) Call(b, "OnApplicationQuit");
        }

        internal static void Quit() => quitRequested = true;

        static void Frame()
        {
            var start = Time.realtimeSinceStartupAsDouble;
            Step();
            int rest = (int)((1.0 / 60 - (Time.realtimeSinceStartupAsDouble - start)) * 1000);
            if (rest > 0) Thread.Sleep(rest);
        }

        public static void Reset()
        {
            EnsureMainThread();
            for (int pass = 0; pass < 3 && gameObjects.Count > 0; pass++)
                foreach (var go in Objects())
                    if (Alive(go) && go.transform.parentT == null) DestroyNow(go);
            foreach (var go in Objects())
            {
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            lock (gameObjects) gameObjects.Clear();
            lock (behaviours) behaviours.Clear();
            destroyQueue.Clear();
            pendingLifecycle.Clear();
            suspendLifecycle = 0;
            Coroutines.Clear();
            context.Clear();
            SceneManager.ResetScenes();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Time.Reset();
            Input.Reset();
            Triggers.Reset();
            quitRequested = false;
            OnReset?.Invoke();
        }

        static void EnsureMainThread()
        {
            mainThread = Thread.CurrentThread;
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static void Post(Action action) => context.Post(_ => action(), null);

        // ---- object registry ----
        internal static bool Alive(Object o) => Object.Alive(o);
        internal static void RegisterObject(GameObject go) { lock (gameObjects) gameObjects.Add(go); }
        static GameObject[] Objects() { lock (gameObjects) return gameObjects.ToArray(); }
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (var go in Objects()) if (Alive(go)) yield return go;
        }
        internal static IEnumerable<Object> LiveObjects(Type type, bool includeInactive)
        {
            foreach (var go in Objects())
            {
                if (!Alive(go) || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.components.ToArray()) if (Alive(c) && type.IsInstanceOfType(c)) yield return c;
            }
        }
        // Locked: a socket thread of the game's may create a component (a singleton) while a frame runs.
        static Behaviour[] Snapshot() { lock (behaviours) return behaviours.ToArray(); }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            lock (behaviours) behaviours.Add(b);
            if (!(c is MonoBehaviour)) { b.awoken = true; b.enableCalled = b.enabled; return; }
            if (c.gameObject.isAsset) return;
            if (suspendLifecycle > 0) pendingLifecycle.Add(c);
            else if (c.gameObject.activeInHierarchy) { Awaken(b); Enable(b); }
        }

        internal static void RunPendingLifecycle()
        {
            var list = pendingLifecycle.ToArray();
            pendingLifecycle.Clear();
            foreach (var c in list)
                if (c is Behaviour b && Alive(b) && b.gameObject.activeInHierarchy) { Awaken(b); Enable(b); }
        }

        static void Awaken(Behaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }
        static void Enable(Behaviour b)
        {
            if (b.enableCalled || !b.enabled || !Alive(b) || !b.gameObject.activeInHierarchy) return;
            b.enableCalled = true;
            Call(b, "OnEnable");
        }
        static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool now)
        {
            if (go.isAsset || suspendLifecycle > 0 && now) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || !Alive(b)) continue;
                if (now) { if (!(b is MonoBehaviour)) continue; Awaken(b); Enable(b); }
                else { Disable(b); if (b is MonoBehaviour m) Coroutines.StopAll(m); }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy == now) ActivationChanged(child.gameObject, now);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour)) { b.enableCalled = value; return; }
            if (value) Enable(b); else Disable(b);
        }

        static void Send(string message)
        {
            foreach (var b in Snapshot())
                if (b.started && Alive(b) && b.isActiveAndEnabled) Call(b, message);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add((obj, Time.time + t));
        }

        static void ProcessDestroys()
        {
            var due = new List<Object>();
            for (int i = destroyQueue.Count - 1; i >= 0; i--)
                if (destroyQueue[i].at <= Time.time) { due.Insert(0, destroyQueue[i].obj); destroyQueue.RemoveAt(i); }
            foreach (var o in due) if (Alive(o)) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) ActivationChanged(go, false);
                    DestroyTree(go);
                    var t = go.transform;
                    if (t.parentT != null) { t.parentT.children.Remove(t); t.parentT = null; }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c is Behaviour b) { Disable(b); if (b is MonoBehaviour m) Coroutines.StopAll(m); if (b.awoken) Call(b, "OnDestroy"); lock (behaviours) behaviours.Remove(b); }
                    c.destroyed = true;
                    c.gameObject?.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b)
                {
                    Coroutines.StopAll(b as MonoBehaviour);
                    if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy");
                    lock (behaviours) behaviours.Remove(b);
                }
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            lock (gameObjects) gameObjects.Remove(go);
        }

        // ---- placeholders ----
        internal static Component AddToPlaceholder(GameObject go, Type type)
        {
            suspendLifecycle++;
            Component c;
            try
            {
                c = go.AddComponent(type);
                SceneFiller.Fill(c, go.scene.data ?? new SceneData("", -1), 1);
            }
            finally { suspendLifecycle--; }
            if (suspendLifecycle == 0) RunPendingLifecycle();
            return c;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.ContainsGenericParameters) { m = mi; break; }
                methods[(type, name)] = m;
                return m;
            }
        }

        internal static void Call(Behaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, null);
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }

    sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback d, object s)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Engine.mainThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Post(_ => { try { d(state); } finally { done.Set(); } }, null);
                done.Wait();
            }
        }
        public override SynchronizationContext CreateCopy() => this;
        public void Pump()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--)
            {
                try { item.d(item.s); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        public void Clear() { while (queue.TryDequeue(out _)) { } }
    }
}
