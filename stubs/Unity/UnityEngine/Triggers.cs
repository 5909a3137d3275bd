// Engine stand-in: the trigger messages without physics. Each frame, after FixedUpdate, a trigger collider whose
// bounds overlap another collider's sends OnTriggerEnter (then OnTriggerStay, then OnTriggerExit when they part) to
// the MonoBehaviours of both objects, each with the other's collider.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
    }

    static class Triggers
    {
        static HashSet<(Collider trigger, Collider other)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var colliders = new List<Collider>();
            foreach (Collider c in Engine.LiveObjects(typeof(Collider), false)) if (c.enabled) colliders.Add(c);
            var now = new HashSet<(Collider, Collider)>();
            // Pairs come from overlapping axis-aligned bounds alone, and nothing checks for a
            // Rigidbody. Unity instead tests the colliders' real shapes and sends trigger messages
            // only when at least one of the two objects has a Rigidbody.
            foreach (var trigger in colliders)
            {
                if (!trigger.isTrigger) continue;
                foreach (var other in colliders)
                    if (other.gameObject != trigger.gameObject && !now.Contains((other, trigger)) && trigger.bounds.Intersects(other.bounds))
                        now.Add((trigger, other));
            }
            var before = touching;
            touching = now;
            foreach (var pair in now) Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in before)
                if (!now.Contains(pair) && Object.Alive(pair.trigger) && Object.Alive(pair.other)) Send(pair, "OnTriggerExit");
        }

        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        static void Send((Collider trigger, Collider other) pair, string message)
        {
            Message(pair.trigger.gameObject, message, pair.other);
            Message(pair.other.gameObject, message, pair.trigger);
        }

        static void Message(GameObject go, string name, Collider other)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b.awoken || !Object.Alive(b)) continue;
                for (var t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
                    if (m == null) continue;
                    try { m.Invoke(b, new object[] { other }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    break;
                }
            }
        }
    }
}
