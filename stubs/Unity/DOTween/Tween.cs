// Stand-in for DOTween (DG.Tweening): tweens run over their duration, one step a frame through Engine.OnFrame, and call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Ease has only Linear, OutQuad and OutCubic in this stub, unlike DOTween, which also offers
    /// the In, InOut, Sine, Expo, Elastic, Back, Bounce and other curves; in Evaluate, any value
    /// other than Linear and OutCubic is treated as OutQuad.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic }

    /// <summary>
    /// RotateMode has only Fast and FastBeyond360 in this stub, unlike DOTween, which also has
    /// WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale;
        internal TweenCallback onComplete;
        internal bool started, killed;
        float elapsed;

        // Called once a frame; returns false when the tween is over.
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) { killed = true; return false; }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            Apply(Evaluate(ease, t));
            if (t < 1f) return true;
            killed = true;
            onComplete?.Invoke();
            return false;
        }

        internal void Complete()
        {
            if (killed) return;
            if (!started) { started = true; Startup(); }
            Apply(1f);
            killed = true;
            onComplete?.Invoke();
        }

        internal virtual void Startup() { }
        internal virtual void Apply(float eased) { }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    // A tween of one value: the start is read when it starts playing, then each frame sets start + (end - start) * eased.
    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float eased) => apply?.Invoke(eased);
    }

    // A sequence here holds intervals only (AppendInterval), which is all the game puts in one.
    public sealed class Sequence : Tween
    {
        internal Sequence() { duration = 0f; ease = Ease.Linear; }
        internal void AddInterval(float interval) => duration += interval;
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.OnFrame += Update;
                Engine.OnReset += () => tweens.Clear();
            }
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                bool alive;
                try { alive = t.Step(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); alive = false; }
                if (!alive) tweens.Remove(t);
            }
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { TweenExtensions.Kill(t, complete); n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AddInterval(delay);
            s.ignoreTimeScale = ignoreTimeScale;
            s.onComplete = callback;
            return s;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
            => DOTween.Add(new Tweener(null, duration, null, e => onVirtualUpdate(from + (to - from) * e)));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(new Tweener(target, duration, () => from = target.position,
                e => target.position = from + (endValue - from) * e));
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration, () => from = target.position.z, e =>
            {
                var p = target.position;
                target.position = new Vector3(p.x, p.y, from + (endValue - from) * e);
            }));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Add(new Tweener(target, duration, () => from = target.localScale,
                e => target.localScale = from + (endValue - from) * e));
        }

        // Fast takes the shortest way to the end rotation; FastBeyond360 turns through the full euler difference (several turns if asked).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, delta = default;
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                from = target.eulerAngles;
                delta = endValue - from;
                if (mode == RotateMode.Fast)
                    delta = new Vector3(Shortest(delta.x), Shortest(delta.y), Shortest(delta.z));
            }, e => target.eulerAngles = from + delta * e));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(new Tweener(target, duration, () => from = target.color.a, e =>
            {
                var c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            }));
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);

        static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}

namespace DG.Tweening.Core
{
    // Imported by the game, nothing of it used.
    internal static class CoreNamespace { }
}

namespace DG.Tweening.Plugins.Options
{
    // Imported by the game, nothing of it used.
    internal static class OptionsNamespace { }
}
