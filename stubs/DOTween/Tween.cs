// Stands in for DOTween (DG.Tweening): the tween, tweener and sequence types, the DOTween entry
// point, and the loop that advances every live tween once a frame in the engine's Update phase.
// Written from the game's calls; not DOTween's source.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.OnUpdate += Update;
            Engine.OnReset += () => { foreach (var t in tweens) t.active = false; tweens.Clear(); };
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);

        /// <summary>Each live root tween advances by this frame's scaled time; tweens made during the pass wait for the
        /// next frame. A tween whose getter or setter throws is logged and killed (callbacks are guarded one by one).</summary>
        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
                if (t.active) Engine.Guard(() => { try { t.Update(dt); } catch { t.active = false; throw; } });
            tweens.RemoveAll(t => !t.active);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && t.target != null && ReferenceEquals(t.target, target)) { t.DoKill(complete); n++; }
            return n;
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new ValueTweener<float>(() => getter(), v => setter(v), endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => Math.Abs(b - a));
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new ValueTweener<int>(() => getter(), v => setter(v), endValue, duration, (a, b, e) => (int)Math.Round(a + (b - a) * (double)e), (a, b) => Math.Abs(b - a));
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new ValueTweener<Vector2>(() => getter(), v => setter(v), endValue, duration, Lerp2, (a, b) => (b - a).magnitude);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new ValueTweener<Vector3>(() => getter(), v => setter(v), endValue, duration, Vector3.LerpUnclamped, (a, b) => (b - a).magnitude);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new ValueTweener<Color>(() => getter(), v => setter(v), endValue, duration, Color.LerpUnclamped, null);

        internal static Vector2 Lerp2(Vector2 a, Vector2 b, float e) => a + (b - a) * e;
    }

    /// <summary>Base of tweeners and sequences: settings, callbacks, delay, loops and the play state.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal AnimationCurve easeCurve;
        internal bool speedBased;
        internal TweenCallback onStart, onPlay, onUpdate, onComplete;

        internal Sequence owner;
        internal bool active = true, playing = true, started, playPending = true, completed;
        internal float delayElapsed, elapsed;
        internal int completedLoops;

        internal Tween() { DOTween.Add(this); }

        /// <summary>Loop count; -1 is endless, which a nested tween may not be (it plays once).</summary>
        internal int LoopCount => loops < 0 ? (owner != null ? 1 : -1) : Math.Max(loops, 1);
        /// <summary>Length on a parent sequence's timeline: delay plus all loops.</summary>
        internal float NestedLength => delay + duration * LoopCount;

        /// <summary>Safe mode: a tween whose target was destroyed is killed silently when it next updates.</summary>
        internal virtual bool TargetDead() => target is UnityEngine.Object o && !UnityEngine.Object.Alive(o);

        internal virtual void Startup() { }
        /// <summary>Shows the tween at time lt of one loop (p = lt / duration, already mirrored for a Yoyo loop).</summary>
        internal abstract void Render(float lt, float p, bool forward);
        /// <summary>Before the next loop begins (sequences rewind their children).</summary>
        internal virtual void NextLoop(bool forward) { }

        internal static void Fire(TweenCallback cb) { if (cb != null) Engine.Guard(() => cb()); }

        internal void Update(float dt)
        {
            if (!playing || completed) return;
            if (TargetDead()) { active = false; return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            MoveTo(elapsed + dt);
        }

        void RenderLoop(int loop, float t)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float lt = back ? duration - t : t;
            float p = duration > 0 ? lt / duration : back ? 0 : 1;
            Render(lt, p, !back);
        }

        /// <summary>Moves forward to the given time past the delay, crossing loop ends, firing callbacks.</summary>
        internal void MoveTo(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
            }
            if (playPending) { playPending = false; Fire(onPlay); }
            if (!active) return;
            int count = LoopCount;
            bool done = false;
            if (duration <= 0)
            {
                int n = count < 0 ? 1 : count - completedLoops;
                for (int i = 0; i < n; i++) { RenderLoop(completedLoops, duration); completedLoops++; if (count < 0) NextLoop(true); }
                done = count > 0;
            }
            else
            {
                float full = count < 0 ? float.PositiveInfinity : duration * count;
                if (to > full) to = full;
                while (to >= (completedLoops + 1) * duration)
                {
                    elapsed = (completedLoops + 1) * duration;
                    RenderLoop(completedLoops, duration);
                    completedLoops++;
                    if (count > 0 && completedLoops >= count) { done = true; break; }
                    NextLoop(loopType == LoopType.Restart || completedLoops % 2 == 0);
                }
                if (!done) { elapsed = to; RenderLoop(completedLoops, to - completedLoops * duration); }
            }
            Fire(onUpdate);
            if (!done || !active) return;
            completed = true;
            Fire(onComplete);
            if (owner == null) DoKill(false);
        }

        /// <summary>Shows the tween at a time on its own timeline (delay included) without callbacks; for a parent moving back or rewinding.</summary>
        internal void Scrub(float local)
        {
            if (!started) return;
            int count = LoopCount;
            float p = Math.Clamp(local - delay, 0, duration * count);
            int loop = duration > 0 ? Math.Min((int)(p / duration), count - 1) : count - 1;
            RenderLoop(loop, duration > 0 ? p - loop * duration : 0);
        }

        /// <summary>Back to the first loop's start state, for a parent starting a new loop.</summary>
        internal virtual void ResetState()
        {
            completedLoops = 0; elapsed = 0; completed = false;
        }

        internal void DoComplete()
        {
            if (!active || completed || owner != null || LoopCount < 0) return;
            delayElapsed = delay;
            MoveTo(duration * LoopCount);
        }

        internal void DoKill(bool complete)
        {
            if (!active || owner != null) return;
            if (complete) DoComplete();
            if (active) KillNow();
        }

        internal virtual void KillNow()
        {
            active = false; playing = false;
        }
    }

    /// <summary>A tween of one value: start read when it starts, end given; default ease OutQuad.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) { this.duration = duration; ease = Ease.OutQuad; }

        internal override void Startup()
        {
            Begin();
            if (speedBased && owner == null && duration > 0)
            {
                float d = Distance();
                if (d >= 0) duration = d / duration;
            }
        }
        internal abstract void Begin();
        internal abstract void Apply(float e);
        internal virtual float Distance() => -1;

        internal override void Render(float lt, float p, bool forward)
        {
            if (TargetDead()) return;
            Apply(easeCurve != null ? easeCurve.Evaluate(p) : Eases.Evaluate(ease, p));
        }
    }

    /// <summary>A getter/setter tween between start and end, with the type's interpolation.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, float> distance;
        T start;
        readonly T end;

        internal ValueTweener(Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance = null, object target = null)
            : base(duration)
        {
            this.get = get; this.set = set; this.end = end; this.lerp = lerp; this.distance = distance; this.target = target;
        }
        internal override void Begin() => start = get();
        internal override void Apply(float e) => set(lerp(start, end, e));
        internal override float Distance() => distance == null ? -1 : distance(start, end);
    }

    /// <summary>Tweens and callbacks placed on a timeline and played as one; the children are controlled by it.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Entry { public float time; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Entry> entries = new List<Entry>();
        float lastInsert, pos;

        internal Sequence() { ease = Ease.Linear; }

        void Add(float time, Tween t, TweenCallback cb)
        {
            var e = new Entry { time = time, tween = t, callback = cb };
            int i = entries.Count;
            while (i > 0 && entries[i - 1].time > time) i--;
            entries.Insert(i, e);
            lastInsert = time;
            duration = Math.Max(duration, time + (t?.NestedLength ?? 0));
        }

        /// <summary>A sequence holding a tween whose target was destroyed goes with it.</summary>
        internal override bool TargetDead() => base.TargetDead() || entries.Any(e => e.tween != null && e.tween.TargetDead());

        bool Accepts(Tween t) => t != null && t != this && t.active && t.owner == null && !t.started && !started;

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);
        public Sequence Insert(float atPosition, Tween t)
        {
            if (!Accepts(t)) return this;
            DOTween.Remove(t);
            t.owner = this;
            Add(atPosition, t, null);
            return this;
        }
        public Sequence AppendInterval(float interval)
        {
            if (started) return this;
            lastInsert = duration;
            duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (!started && callback != null) Add(atPosition, null, callback);
            return this;
        }

        internal override void Render(float lt, float p, bool forward)
        {
            if (forward && lt >= pos)
            {
                // stop at each child start and end, so callbacks keep timeline order in a long frame
                var stops = entries.SelectMany(e => e.tween == null ? new[] { e.time } : new[] { e.time, e.time + e.tween.NestedLength })
                    .Where(x => x > pos && x < lt).Distinct().OrderBy(x => x).ToList();
                foreach (var s in stops) { Seek(s); if (!active) return; }
                Seek(lt);
            }
            else Scrub(entries, lt);
            pos = lt;
        }

        void Seek(float x)
        {
            foreach (var e in entries.ToList())
            {
                if (!active) return;
                if (e.time > x) break;
                if (e.tween == null)
                {
                    if (!e.fired) { e.fired = true; Fire(e.callback); }
                }
                else if (!e.tween.completed && x - e.time >= e.tween.delay) e.tween.MoveTo(x - e.time - e.tween.delay);
            }
        }

        /// <summary>Shows every child at time x, no callbacks: children not yet begun first (latest to earliest), then begun ones in order.</summary>
        static void Scrub(List<Entry> entries, float x)
        {
            for (int i = entries.Count - 1; i >= 0; i--)
                if (entries[i].tween != null && entries[i].time > x) entries[i].tween.Scrub(0);
            foreach (var e in entries)
                if (e.tween != null && e.time <= x) e.tween.Scrub(x - e.time);
        }

        internal override void NextLoop(bool forward)
        {
            if (!forward) return;
            if (loopType == LoopType.Restart) Scrub(entries, 0);
            ResetChildren();
        }

        void ResetChildren()
        {
            pos = 0;
            foreach (var e in entries) { e.fired = false; e.tween?.ResetState(); }
        }

        internal override void ResetState()
        {
            base.ResetState();
            ResetChildren();
        }

        internal override void KillNow()
        {
            base.KillNow();
            foreach (var e in entries)
                if (e.tween != null && e.tween.active) e.tween.KillNow();
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

// Namespaces the game names in usings and takes nothing from; a namespace reaches another
// assembly only through a type in it.
namespace DG.Tweening.Plugins { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Options { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Core.PathCore { internal static class NamespaceMarker { } }
