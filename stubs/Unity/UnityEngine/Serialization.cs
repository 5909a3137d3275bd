// Engine stand-in: what Unity's serializer does here: filling a placed component's references (SceneFiller) and Instantiate (Cloner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    static class Ser
    {
        internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly;
        internal static bool IsEngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static bool IsSerializableClass(Type t)
            => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
               && t.Namespace?.StartsWith("System") != true && !t.ContainsGenericParameters;

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }

    static class SceneFiller
    {
        const int MaxDepth = 4;

        // Builds a registered scene: each root component on its own root GameObject, references filled, then Awake/OnEnable in order.
        internal static void Build(SceneData scene, Type[] roots, Action<Scene> content)
        {
            Engine.suspendLifecycle++;
            try
            {
                foreach (var t in roots)
                {
                    var go = new GameObject(t.Name);
                    go.ownScene = scene;
                    scene.placed.Add(go.AddComponent(t));
                }
                foreach (var c in scene.placed.ToArray()) Fill(c, scene, 0);
                content?.Invoke(new Scene(scene));
            }
            finally { Engine.suspendLifecycle--; }
            if (Engine.suspendLifecycle == 0) Engine.RunPendingLifecycle();
        }

        internal static void Fill(Component c, SceneData scene, int depth)
        {
            if (Ser.IsStandIn(c.GetType())) return;
            FillObject(c, c, scene, depth);
        }

        static void FillObject(object target, Component owner, SceneData scene, int depth)
        {
            var used = new HashSet<Object>();   // several fields of one type on one object hold distinct objects, as in a scene
            for (var t = target.GetType(); t != null && !Ser.IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Ser.Fields))
                {
                    if (!Ser.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true) || f.Name.Contains("<")) continue;
                    var ft = f.FieldType;
                    var cur = f.GetValue(target);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        // An unset or destroyed reference is filled here with a matching scene
                        // object or a new placeholder, where Unity leaves an unassigned reference
                        // null.
                        if (!Object.Alive(cur as Object)) f.SetValue(target, cur = Reference(ft, f.Name, owner, scene, depth, used));
                        if (cur is Object o) used.Add(o);
                    }
                    else if (cur == null)
                    {
                        var v = Default(ft);
                        if (v != null && Ser.IsSerializableClass(ft) && !Ser.IsStandIn(ft) && depth < MaxDepth) FillObject(v, owner, scene, depth + 1);
                        if (v != null) f.SetValue(target, v);
                    }
                    else if (Ser.IsSerializableClass(ft) && !Ser.IsStandIn(ft) && depth < MaxDepth) FillObject(cur, owner, scene, depth + 1);
                }
        }

        static object Default(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Ser.IsList(t)) return Activator.CreateInstance(t);
            if (Ser.IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
            return null;
        }

        static object Reference(Type ft, string name, Component owner, SceneData scene, int depth, HashSet<Object> used)
        {
            if (ft == typeof(GameObject)) return Placeholder(name, owner).gameObject;
            if (typeof(Transform).IsAssignableFrom(ft)) return Placeholder(name, owner).transform;
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (!Ser.IsStandIn(ft))
                {
                    foreach (var p in scene.placed)
                        if (Object.Alive(p) && ft.IsInstanceOfType(p) && !used.Contains(p) && Shared(p, owner)) return p;
                    if (SceneManager.IsRootOfOtherScene(ft, scene)) return null;
                }
                if (ft.IsAbstract) ft = OnlyConcrete(ft);
                if (ft == null || ft.ContainsGenericParameters) return null;
                var go = Placeholder(name, owner);
                var comp = go.AddComponent(ft);
                if (!Ser.IsStandIn(ft)) scene.placed.Add(comp);
                if (depth < MaxDepth) Fill(comp, scene, depth + 1);
                return comp;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(ft))
                return ft.IsAbstract ? null : Resources.Load(ft.Name, ft);
            if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) return null;
            var asset = (Object)Activator.CreateInstance(ft);
            asset.name = name;
            return asset;
        }

        // A placed object is the one that a reference of its type means when it is a root of the scene, one of the
        // owner's parents, or of a type that the code reaches as one instance (a static field or property of its type);
        // any other widget (a message bar, a list item) is the owner's own.
        static bool Shared(Component placed, Component owner)
        {
            if (placed.transform.parent == null || owner.transform.IsChildOf(placed.transform)) return true;
            for (var t = placed.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMembers(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var type = (m as FieldInfo)?.FieldType ?? (m as PropertyInfo)?.PropertyType;
                    if (type != null && typeof(Component).IsAssignableFrom(type) && type.IsInstanceOfType(placed)) return true;
                }
            return false;
        }

        // An abstract field type takes its one concrete subclass, as the scene's object is of that class.
        static Type OnlyConcrete(Type abstractType)
        {
            Type found = null;
            foreach (var t in abstractType.Assembly.GetTypes())
                if (!t.IsAbstract && abstractType.IsAssignableFrom(t))
                {
                    if (found != null) return null;
                    found = t;
                }
            return found;
        }

        static GameObject Placeholder(string name, Component owner)
        {
            var go = new GameObject(name, owner.transform.root.gameObject.isAsset) { placeholder = true };
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Ser.NewInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.suspendLifecycle++;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var kv in map)
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, 0);
                root.name = srcGo.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldSpace);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { Engine.suspendLifecycle--; }
            if (Engine.suspendLifecycle == 0) Engine.RunPendingLifecycle();
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { placeholder = src.placeholder, tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            var st = src.transform; var dt = go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            { dr.sizeDelta = sr.sizeDelta; dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax; dr.pivot = sr.pivot; }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = go.components.Find(x => x.GetType() == c.GetType() && !map.ContainsValue(x)) ?? go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (var child in st.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentT = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !Ser.IsEngineBase(t); t = t.BaseType)
            {
                bool all = Ser.IsStandIn(t);
                foreach (var f in t.GetFields(Ser.Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (!all && !Ser.IsSerialized(f)) continue;
                    if (all && (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
                    if (Copy(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        // False means "not serialized": the clone keeps its own initial value.
        static bool Copy(object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            if (value is Delegate || depth > 8) return false;
            var t = value.GetType();
            // The clone gets a new, empty event, unlike Unity's Instantiate, which copies the
            // persistent listeners set in the Inspector.
            if (value is UnityEventBase) { result = Ser.NewInstance(t); return true; }
            if (value is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) if (Copy(arr.GetValue(i), map, depth + 1, out var e)) na.SetValue(e, i);
                result = na; return true;
            }
            if (Ser.IsList(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                    foreach (var item in (IList)value) { Copy(item, map, depth + 1, out var e); nl.Add(e); }
                result = nl; return true;
            }
            if (Ser.IsSerializableClass(t))
            {
                var n = Ser.NewInstance(t);
                CopyFields(value, n, map, depth + 1);
                result = n; return true;
            }
            return false;
        }
    }
}
