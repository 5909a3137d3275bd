// Engine stand-in: coroutines, yield instructions, Invoke timers, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs coroutines as stacks of enumerators. Starting one steps it at once until it yields
    /// something that is not an enumerator. After that, each Engine.Step polls the waits: a null
    /// wait resumes on the next frame, WaitForSeconds resumes by scaled time, and a wait on a
    /// coroutine or an operation resumes once it is done. Invoke timers sit in a separate list,
    /// which RunInvokes checks against Time.time every frame.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Ready has no case for this wait, so it resumes like yield null, after the next frame's
    /// LateUpdate, not after a fixed step as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        // The wait starts at the first check and re-arms when it ends, so one instance can be yielded again.
        public override bool keepWaiting
        {
            get
            {
                double now = Time.realtimeSinceStartupAsDouble;
                if (until < 0) until = now + waitTime;
                if (now < until) return true;
                until = -1;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        /// <summary>
        /// Unity's WaitUntil and WaitWhile take this predicate in their constructor; this stub has
        /// no constructor, so nothing sets it.
        /// </summary>
        readonly Func<bool> predicate;
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
        }
    }

    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        static bool OwnerAlive(Coroutine c) => Object.Alive(c.owner) && c.owner.gameObject.activeInHierarchy;

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.waitFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Step(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (!OwnerAlive(c)) { Finish(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }

        internal static void Stop(Coroutine c) { if (c != null) Finish(c); }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in running.ToArray()) if (c.owner == (object)owner && c.root == routine) Finish(c);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            if ((object)owner == null) return;
            foreach (var c in running.ToArray()) if (c.owner == (object)owner) Finish(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add((owner, method, Time.time + Math.Max(0f, time), repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        internal static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                int idx = invokes.IndexOf(inv);
                if (idx < 0) continue;
                if (!Object.Alive(inv.owner)) { invokes.RemoveAt(idx); continue; }
                if (Time.time < inv.at) continue;
                if (inv.repeat > 0f) invokes[idx] = (inv.owner, inv.method, inv.at + Math.Max(inv.repeat, Time.deltaTime), inv.repeat);
                else invokes.RemoveAt(idx);
                if (inv.owner.isActiveAndEnabled || inv.repeat <= 0f) Engine.Call(inv.owner, inv.method);
            }
        }

        internal static void Clear() { running.Clear(); invokes.Clear(); }
    }
}
