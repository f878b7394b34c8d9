// Stand-in for DOTween (DG.Tweening): linear tweens and sequences, advanced by UnityEngine.Engine.Step.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback done;
        internal bool killed;

        public Tween OnComplete(TweenCallback action) { done = action; return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
            if (complete) { End(); done?.Invoke(); }
        }

        // Returns the time left over once finished, or -1 while still running.
        internal virtual float Run(float dt) => dt;
        internal virtual void End() { }
    }

    public class Tweener : Tween
    {
        UnityEngine.Object target;
        float duration, t;
        Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
        }

        internal override float Run(float dt)
        {
            if (target is object && !target) { killed = true; return 0; }
            apply ??= begin != null ? begin() : k => { };
            t += dt;
            // Values move linearly from what they were on the tween's first step, unlike DOTween,
            // whose default ease is OutQuad.
            apply(duration > 0 ? Math.Min(1, t / duration) : 1);
            return t >= duration - 1e-5f ? Math.Max(0, t - duration) : -1;
        }

        internal override void End()
        {
            if (target is object && !target) return;
            apply ??= begin != null ? begin() : k => { };
            apply(1);
        }
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();
        int i;

        public Sequence Append(Tween t) { DOTween.live.Remove(t); items.Add(t); return this; }
        public Sequence AppendInterval(float interval) { items.Add(new Tweener(null, interval, null)); return this; }
        public Sequence AppendCallback(TweenCallback callback) { items.Add(new Tweener(null, 0, null) { done = callback }); return this; }

        internal override float Run(float dt)
        {
            for (; i < items.Count; i++)
            {
                var it = items[i];
                float left = it.Run(dt);
                if (it.killed) { killed = true; return 0; }
                if (left < 0) return -1;
                it.done?.Invoke();
                if (killed) return 0;
                dt = left;
            }
            return dt;
        }

        internal override void End()
        {
            for (; i < items.Count; i++) { items[i].End(); items[i].done?.Invoke(); }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> live = new List<Tween>();

        public static Sequence Sequence() { var s = new Sequence(); live.Add(s); return s; }
        internal static Tweener Add(Tweener t) { live.Add(t); return t; }
        internal static void Clear() => live.Clear();

        internal static void Step(float dt)
        {
            foreach (var t in live.ToArray())
            {
                if (!t.killed && t.Run(dt) >= 0 && !t.killed) { t.killed = true; t.done?.Invoke(); }
                if (t.killed) live.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            DOTween.Add(new Tweener(t, duration, () => { var a = t.localScale; return k => t.localScale = a + (to - a) * k; }));

        public static Tweener DOMoveY(this Transform t, float to, float duration) =>
            DOTween.Add(new Tweener(t, duration, () => { var a = t.position.y; return k => { var p = t.position; p.y = a + (to - a) * k; t.position = p; }; }));

        public static Tweener DOFade(this CanvasGroup g, float to, float duration) =>
            DOTween.Add(new Tweener(g, duration, () => { var a = g.alpha; return k => g.alpha = a + (to - a) * k; }));

        public static Tweener DOFade(this Text x, float to, float duration) =>
            DOTween.Add(new Tweener(x, duration, () => { var a = x.color.a; return k => { var c = x.color; c.a = a + (to - a) * k; x.color = c; }; }));
    }
}
