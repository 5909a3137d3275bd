// Engine stand-in: GameObject (components, activation, tags).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a component list whose first entry is the transform, and reports new components and
    /// activation changes to Engine for the lifecycle calls. On a placeholder object, a lookup that
    /// finds nothing adds the requested component and returns it, where Unity returns null.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComp;
        internal SceneData ownScene;
        internal bool placeholder;   // stands for missing scene/prefab content: GetComponent adds what is asked for
        internal bool isAsset;       // loaded from Resources, not part of any scene, no lifecycle
        internal bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, where Unity's new GameObject gets a plain
            // Transform.
            transformComp = new RectTransform();
            transformComp.gameObject = this;
            this.components.Add(transformComp);
            if (!asset) { ownScene = SceneManager.ActiveSceneData; Engine.RegisterObject(this); }
        }

        public Transform transform => transformComp;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        /// <summary>
        /// An undefined tag simply gives false here; Unity logs an error for a tag not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;
        public Scene scene => new Scene(transform.root.gameObject.ownScene);

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && ActiveChain && !transform.root.gameObject.isAsset;
        internal bool ActiveChain
        {
            get
            {
                for (var t = transformComp; t != null; t = t.parentT)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActivationChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transformComp;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal Component FindOwn(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        internal bool CanAdd(Type type) => placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
            && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var c = FindOwn(type);
            if (c == null && CanAdd(type)) c = Engine.AddToPlaceholder(this, type);
            return c;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var found = FindInChildren(type, includeInactive);
            // The content is there but hidden: Unity finds nothing, and nothing stands in for it.
            if (found == null && CanAdd(type) && FindInChildren(type, true) == null) found = Engine.AddToPlaceholder(this, type);
            return found;
        }
        Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) return null;
            var c = FindOwn(type);
            if (c != null) return c;
            foreach (var child in transformComp.children)
            {
                c = child.gameObject.FindInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        internal void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeSelf) return;
            foreach (var c in components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (var child in transformComp.children) child.gameObject.CollectInChildren(list, includeInactive);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (var t = transformComp; t != null; t = t.parentT)
            {
                var c = t.gameObject.FindOwn(type);
                if (c != null) return c;
            }
            return CanAdd(type) ? Engine.AddToPlaceholder(this, type) : null;
        }
    }
}
