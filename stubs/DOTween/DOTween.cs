// Stand-in for DOTween (DG.Tweening): linear Transform tweens and sequences advanced by
// UnityEngine.Engine.Stepped. A tween reads its start value the first time it runs; SetLoops
// restarts; DOLocalRotate is linear per component, the short way round; OnComplete fires when a
// finite tween ends; tweens on destroyed objects are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        static DOTween() { Engine.Stepped += Update; }

        public static Sequence Sequence() { return Add(new Sequence()); }

        // Kills every tween (destroy only matters to the real library's pools).
        public static void Clear(bool destroy = false)
        {
            foreach (var t in active) t.Killed = true;
            active.Clear();
        }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }

        internal static void Remove(Tween t) { active.Remove(t); }

        static void Update(float dt)
        {
            foreach (var t in active.ToArray())
            {
                if (t.Killed) continue;
                if (t.Dead) { t.Killed = true; active.Remove(t); continue; }
                if (!t.Advance(dt)) continue;
                t.Killed = true;
                active.Remove(t);
                if (t.Complete != null) t.Complete();
            }
        }
    }

    public abstract class Tween
    {
        internal int Loops = 1;
        internal TweenCallback Complete;
        internal bool Killed;
        float elapsed;
        int loop;

        internal abstract float Duration { get; }
        internal virtual bool Dead { get { return false; } }
        internal virtual bool Idle { get { return false; } }
        // Puts the tween at time t (0..Duration) of one loop.
        internal abstract void Goto(float t);
        internal virtual void Rewind() { }

        // Returns true when finished.
        internal bool Advance(float dt)
        {
            if (Idle) return false;
            float d = Duration;
            elapsed += dt;
            if (d <= 0) { Goto(0); return Loops >= 0; }
            if (Loops >= 0 && elapsed >= d * Math.Max(1, Loops)) { Goto(d); return true; }
            int n = (int)(elapsed / d);
            while (loop < n) { Goto(d); Rewind(); loop++; }
            Goto(elapsed - n * d);
            return false;
        }
    }

    // A linear Vector3 tween on a Transform property.
    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly float duration;
        readonly bool angles;
        Vector3 end;
        bool started;
        Vector3 start;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool angles)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.angles = angles;
        }

        internal override float Duration { get { return duration; } }
        internal override bool Dead { get { return target == null; } }

        internal override void Goto(float t)
        {
            if (Dead) return;
            if (!started)
            {
                start = get();
                started = true;
                // Euler angles: each component goes the short way round (as DOTween's default mode)
                if (angles) end = start + new Vector3(Delta(start.x, end.x), Delta(start.y, end.y), Delta(start.z, end.z));
            }
            // Progress is the plain fraction of time elapsed. For example, 0.25 s into a 1 s tween
            // puts the value 25% of the way. DOTween's default ease is OutQuad, which would be
            // about 44% of the way at that moment.
            float k = duration > 0 ? Math.Min(1f, t / duration) : 1f;
            set(start + (end - start) * k);
        }

        static float Delta(float from, float to) { return Mathf.Repeat(to - from + 180f, 360f) - 180f; }
    }

    // Appended tweens run one after another; they no longer run on their own.
    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int cur;        // first item not yet finished in this loop
        float last;

        internal override bool Idle { get { return items.Count == 0; } }

        internal override float Duration
        {
            get { float d = 0; foreach (var i in items) d += i.Duration; return d; }
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            items.Add(t);
            return this;
        }

        internal override void Goto(float t)
        {
            if (t < last) Rewind();
            last = t;
            float begin = 0;
            for (int i = 0; i < items.Count; i++)
            {
                float d = items[i].Duration;
                if (i >= cur)
                {
                    if (t >= begin + d) { items[i].Goto(d); cur = i + 1; }
                    else { items[i].Goto(t - begin); break; }
                }
                begin += d;
            }
        }

        internal override void Rewind()
        {
            cur = 0;
            last = 0;
            foreach (var i in items) i.Rewind();
        }
    }

    public static class TweenSettingsExtensions
    {
        // loops: -1 = forever; each loop restarts from the start.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.Loops = loops; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.Complete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool angles = false)
        {
            return DOTween.Add(new Tweener(tr, get, set, end, duration, angles));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return Make(t, () => t.position, v => { var p = t.position; p.x = v.x; t.position = p; },
                new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, true);
        }
    }
}
