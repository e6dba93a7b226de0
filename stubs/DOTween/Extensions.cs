// Stands in for DOTween's TweenSettingsExtensions and TweenExtensions: the chained settings and
// callbacks, and Kill / Pause / Play / IsPlaying. Written from the game's calls; not DOTween's source.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) { t.ease = ease; t.easeCurve = null; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { if (t != null) t.easeCurve = curve; return t; }
        /// <summary>-1 loops forever (played once inside a sequence).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null && !t.started) t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started) { t.loops = loops; t.loopType = loopType; }
            return t;
        }
        /// <summary>Postpones the start; inside a sequence it shifts the tween on the timeline.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null && !t.started) t.delay = delay; return t; }
        /// <summary>The duration given is a speed (units per second); not inside sequences.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { if (t != null && !t.started) t.speedBased = isSpeedBased; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        /// <summary>A path tween turns its forwardDirection axis along the path.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            if (t is PathTweener p) p.LookAt(lookAhead, forwardDirection, up);
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween for good; with complete it first jumps to the end (OnComplete). A nested tween is left to its sequence.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.DoKill(complete);
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.owner == null) t.playing = false;
            return t;
        }
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.owner == null && !t.playing && !t.completed) { t.playing = true; t.playPending = true; }
            return t;
        }
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing && !t.completed;
    }
}
