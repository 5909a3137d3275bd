// Stand-in for UniTask (Cysharp.Threading.Tasks): UniTask.Delay counts frame time and resumes the awaiting code on the main thread.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        readonly DelayPromise promise;
        UniTask(DelayPromise promise) { this.promise = promise; }

        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false)
            => new UniTask(DelayPromise.Start((float)delayTimeSpan.TotalSeconds, ignoreTimeScale));

        public Awaiter GetAwaiter() => new Awaiter(promise);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly DelayPromise promise;
            internal Awaiter(DelayPromise promise) { this.promise = promise; }
            public bool IsCompleted => promise == null || promise.done;
            public void GetResult() { }
            public void OnCompleted(Action continuation) => promise.Then(continuation);
            public void UnsafeOnCompleted(Action continuation) => promise.Then(continuation);
        }

        // Waits out its time one frame at a time (Time.deltaTime, or unscaled), then runs the continuation on the main thread.
        internal sealed class DelayPromise
        {
            static readonly List<DelayPromise> waiting = new List<DelayPromise>();
            static bool hooked;

            float left;
            bool unscaled;
            internal volatile bool done;
            Action continuation;

            internal static DelayPromise Start(float seconds, bool ignoreTimeScale)
            {
                var p = new DelayPromise { left = seconds, unscaled = ignoreTimeScale };
                // A negative delay completes at once here; UniTask itself throws
                // ArgumentOutOfRangeException for a negative time span.
                if (seconds <= 0f) { p.done = true; return p; }
                lock (waiting)
                {
                    if (!hooked)
                    {
                        hooked = true;
                        Engine.OnFrame += Tick;
                        Engine.OnReset += () => { lock (waiting) waiting.Clear(); };
                    }
                    waiting.Add(p);
                }
                return p;
            }

            internal void Then(Action next)
            {
                lock (waiting)
                {
                    if (!done) { continuation = next; return; }
                }
                Engine.Post(next);
            }

            static void Tick()
            {
                DelayPromise[] now;
                lock (waiting) now = waiting.ToArray();
                foreach (var p in now)
                {
                    p.left -= p.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    if (p.left > 0f) continue;
                    Action next;
                    lock (waiting)
                    {
                        waiting.Remove(p);
                        p.done = true;
                        next = p.continuation;
                        p.continuation = null;
                    }
                    try { next?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
