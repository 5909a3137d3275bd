// Engine stand-in: built-in components as plain state holders (Animator, Camera, Canvas, colliders, renderers, physics, audio, particles, NavMeshAgent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int nameHash;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => Animator.StringToHash(name) == nameHash;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        int stateHash;
        float stateStart;
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }
        public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => bools[id] = value;
        public void SetFloat(int id, float value) => floats[id] = value;
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(id);
            floats[id] = dampTime <= 0f ? value : Mathf.Lerp(cur, value, deltaTime / dampTime);
        }
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;
        // The clips' animation events, as the controller asset holds them: the clip that a trigger starts calls that
        // function on the animator's object (on each component that has it) once it has played that long.
        public static readonly Dictionary<string, (float Time, string Function)> ClipEvents = new Dictionary<string, (float, string)>();
        public void SetTrigger(string name)
        {
            triggers.Add(StringToHash(name));
            if (ClipEvents.TryGetValue(name, out var e))
                foreach (var c in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                    if (c.gameObject == gameObject) c.Invoke(e.Function, e.Time);
        }
        // No clips here: a state counts as one second long.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { nameHash = stateHash, length = 1f, normalizedTime = (Time.time - stateStart) * speed };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        // The scene's main camera: the first live camera tagged MainCamera; a scene without one gets one, as every scene here had.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var o in Engine.LiveObjects(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    any = any ?? c;
                }
                // Unity returns null when no enabled camera is tagged MainCamera; here an untagged
                // enabled camera is returned, and failing that a new one is made.
                if (any != null) return any;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                return go.AddComponent<Camera>();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.InverseTransformPoint(position);
            float halfH = orthographic ? orthographicSize : Math.Max(Math.Abs(p.z), 1e-5f) * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            return new Vector3(0.5f + p.x / (2 * halfW), 0.5f + p.y / (2 * halfH), p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = orthographic ? orthographicSize : position.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (position.x / Screen.width - 0.5f) * 2 * halfH * aspect, y = (position.y / Screen.height - 0.5f) * 2 * halfH;
            return transform.TransformPoint(new Vector3(x, y, position.z));
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var far = ScreenToWorldPoint(new Vector3(position.x, position.y, Math.Max(nearClipPlane, 1f)));
            var origin = orthographic ? far - transform.forward : transform.position;
            return new Ray(origin, far - origin);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        /// <summary>
        /// Empty here; Unity's version runs the pending canvas layout and graphic updates at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // The world box that Triggers tests for overlap (rotation and scale are not applied).
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }
    public class Collider2D : Behaviour { }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>
        /// Velocity changes at once, where Unity applies the force in the next physics step. For
        /// example force (0, 10, 0) on mass 2 with fixedDeltaTime 0.02 adds 0.1 to velocity.y.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / Math.Max(mass, 1e-5f) * Time.fixedDeltaTime;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public float distance { get; internal set; }
    }

    // No physics world: Raycast hits nothing; RaycastAll hits the live colliders whose bounds the ray crosses within
    // maxDistance, nearest first. Trigger colliders are not hit: here they are the NPCs' areas, scene placeholders on
    // which a GetComponent of the hit (a click asks for WorldPlayer) would add the component asked for.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            // Unity's raycasts hit trigger colliders by default (Physics.queriesHitTriggers is
            // true), so skipping them here differs from Unity.
            foreach (Collider c in Engine.LiveObjects(typeof(Collider), false))
                if (c.enabled && !c.isTrigger && Crosses(ray, c.bounds, out var distance) && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = distance });
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // The slab test: where the ray enters the box, if it does.
        static bool Crosses(Ray ray, Bounds box, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            var o = ray.origin; var d = ray.direction; var min = box.min; var max = box.max;
            foreach (var (origin, dir, lo, hi) in new[] { (o.x, d.x, min.x, max.x), (o.y, d.y, min.y, max.y), (o.z, d.z, min.z, max.z) })
            {
                if (Math.Abs(dir) < 1e-6f)
                {
                    if (origin < lo || origin > hi) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo - origin) / dir, t2 = (hi - origin) / dir;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray starting inside a box gets near 0 and hits at distance 0, while Unity's
            // raycasts do not report colliders that contain the origin.
            distance = near;
            return near <= far;
        }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Gives the stored Material itself; Unity's material getter first gives the renderer its
        /// own copy.
        /// </summary>
        public Material material { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = value ?? new Material[0]; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after this; Unity clears it once a clip that does not loop has
        /// ended.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward the destination at its speed, one step each frame.
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public Vector3 destination { get; set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            if (!hasPath) { hasPath = true; Engine.OnFrame += Move; }
            return true;
        }
        public void ResetPath() { hasPath = false; Engine.OnFrame -= Move; velocity = Vector3.zero; }

        void Move()
        {
            if (!Object.Alive(this)) { Engine.OnFrame -= Move; return; }
            if (isStopped || !enabled || !gameObject.activeInHierarchy || !updatePosition) { velocity = Vector3.zero; return; }
            var pos = transform.position;
            if (Vector3.Distance(pos, destination) <= Math.Max(stoppingDistance, 1e-3f)) { ResetPath(); return; }
            // Full speed from the first frame and an instant turn here; Unity's agent speeds up at
            // its acceleration and turns at its angularSpeed.
            var next = Vector3.MoveTowards(pos, destination, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0 ? (next - pos) / Time.deltaTime : Vector3.zero;
            if (updateRotation && (destination - pos).sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(destination.x - pos.x, 0, destination.z - pos.z));
            transform.position = next;
        }
    }
}
