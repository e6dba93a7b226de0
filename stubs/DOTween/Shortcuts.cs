// Stands in for DOTween's shortcut extensions on engine objects (transforms, renderers, UI): each
// makes a tween whose target is the object, so DOKill on it stops them. Written from the game's
// calls; not DOTween's source.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's rotate modes are here; DOTween's RotateMode also has WorldAxisAdd and
    /// LocalAxisAdd, which add the given Euler rotation to the current one.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public static class ShortcutExtensions
    {
        static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false)
            => new ValueTweener<Vector3>(get, snapping ? v => set(Snap(v)) : set, end, duration, Vector3.LerpUnclamped, (a, b) => (b - a).magnitude, target);
        internal static Tweener F(object target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false)
            => new ValueTweener<float>(get, snapping ? v => set((float)Math.Round(v)) : set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => Math.Abs(b - a), target);
        internal static Vector3 Snap(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        static Color LerpColor(Color a, Color b, float e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);

        // ---------- Transform ----------
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => F(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

        /// <summary>Moves by an offset, adding only its own change each update, so it stacks with other moves.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
            => new ByTweener(target, () => target.position, v => target.position = snapping ? Snap(v) : v, byValue, duration);
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
            => new ByTweener(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, byValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => F(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => F(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);

        /// <summary>Fast: the shortest turn to the end rotation. FastBeyond360: Euler angles from the current ones to the given ones, whole turns included.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new RotateTweener(target, false, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new RotateTweener(target, true, endValue, duration, mode);

        /// <summary>Shakes the local position in the XY plane: vibrato shakes a second, each turning about randomness degrees off the reverse of the last, fading out; ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => new ShakeTweener(target, duration, strength, vibrato, randomness, snapping, fadeOut);

        /// <summary>Moves along the waypoints, starting from the current position.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => new PathTweener(target, false, () => path, duration, pathType, resolution);
        /// <summary>
        /// Here and in DOPath, pathMode and gizmoColor are ignored. In DOTween, pathMode sets how
        /// SetLookAt orients the target, and gizmoColor colours the path drawn as an editor gizmo
        /// while the tween runs.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => new PathTweener(target, true, () => path, duration, pathType, resolution);

        // ---------- SpriteRenderer ----------
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration, LerpColor, null, target);

        /// <summary>Kills the tweens made on this object (a shortcut's target); with complete they first jump to the end. Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => ShortcutExtensions.F(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => ShortcutExtensions.F(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);

        /// <summary>Types the new text over the old one, character by character.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            // This stub takes no rich-text or scramble options, unlike DOTween's DOText, which
            // also takes richTextEnabled, scrambleMode and scrambleChars.
            endValue ??= "";
            string start = null;
            return new ValueTweener<float>(() => { start = target.text; return 0; },
                e => target.text = Typed(start, endValue, e), 1, duration, (a, b, e) => e, null, target);
        }
        static string Typed(string start, string end, float e)
        {
            int n = Math.Clamp((int)Math.Round(end.Length * e), 0, end.Length);
            return end.Substring(0, n) + (start.Length > n ? start.Substring(n) : "");
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
            => ShortcutExtensions.F(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration, snapping);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => new ValueTweener<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = snapping ? (Vector2)ShortcutExtensions.Snap(v) : v,
                endValue, duration, DOTween.Lerp2, (a, b) => (b - a).magnitude, target);
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => ShortcutExtensions.F(target, () => target.anchoredPosition.y, y => { var p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration, snapping);
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
            => new ValueTweener<Vector3>(() => target.anchoredPosition3D, v => target.anchoredPosition3D = snapping ? ShortcutExtensions.Snap(v) : v,
                endValue, duration, Vector3.LerpUnclamped, (a, b) => (b - a).magnitude, target);
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => new ValueTweener<Vector2>(() => target.sizeDelta, v => target.sizeDelta = snapping ? (Vector2)ShortcutExtensions.Snap(v) : v,
                endValue, duration, DOTween.Lerp2, (a, b) => (b - a).magnitude, target);

        /// <summary>A sequence moving the anchored position to the end in numJumps hops of height jumpPower.</summary>
        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            numJumps = Math.Max(numJumps, 1);
            Vector2 start = default;
            var jump = new ValueTweener<float>(() => { start = target.anchoredPosition; return 0; }, e =>
            {
                float f = e * numJumps % 1;
                if (e >= 1) f = 0;
                Vector2 p = DOTween.Lerp2(start, endValue, e) + new Vector2(0, jumpPower * 4 * f * (1 - f));
                target.anchoredPosition = snapping ? (Vector2)ShortcutExtensions.Snap(p) : p;
            }, 1, duration, (a, b, e) => e, null, target).SetEase(Ease.Linear);
            var s = DOTween.Sequence().Append(jump);
            s.target = target;
            return s;
        }
    }

    /// <summary>Adds its offset's change since the last update to the current value.</summary>
    internal sealed class ByTweener : Tweener
    {
        readonly Func<Vector3> get; readonly Action<Vector3> set; readonly Vector3 by;
        Vector3 applied;
        internal ByTweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 by, float duration) : base(duration)
        { this.target = target; this.get = get; this.set = set; this.by = by; }
        internal override void Begin() => applied = Vector3.zero;
        internal override void Apply(float e)
        {
            Vector3 now = by * e;
            set(get() + now - applied);
            applied = now;
        }
        internal override float Distance() => by.magnitude;
    }

    internal sealed class RotateTweener : Tweener
    {
        readonly Transform tr; readonly bool local; readonly Vector3 end; readonly RotateMode mode;
        Vector3 fromEuler; Quaternion from, delta;
        internal RotateTweener(Transform tr, bool local, Vector3 end, float duration, RotateMode mode) : base(duration)
        { target = tr; this.tr = tr; this.local = local; this.end = end; this.mode = mode; }
        internal override void Begin()
        {
            from = local ? tr.localRotation : tr.rotation;
            fromEuler = from.eulerAngles;
            delta = Quaternion.Euler(end) * Quaternion.Inverse(from);
            if (delta.w < 0) delta = new Quaternion(-delta.x, -delta.y, -delta.z, -delta.w);
        }
        internal override void Apply(float e)
        {
            Quaternion q;
            if (mode == RotateMode.FastBeyond360) q = Quaternion.Euler(Vector3.LerpUnclamped(fromEuler, end, e));
            else
            {
                // the shortest turn from the start, scaled by e: angle-axis of delta
                float w = Math.Clamp(delta.w, -1, 1);
                float angle = 2 * (float)Math.Acos(w) * Mathf.Rad2Deg;
                var axis = new Vector3(delta.x, delta.y, delta.z);
                q = axis.sqrMagnitude < 1e-12f ? from : Quaternion.AngleAxis(angle * e, axis) * from;
            }
            if (local) tr.localRotation = q; else tr.rotation = q;
        }
    }

    internal sealed class ShakeTweener : Tweener
    {
        readonly Transform tr; readonly float strength, randomness; readonly int vibrato; readonly bool snapping, fadeOut;
        Vector3 start; Vector3[] points;
        internal ShakeTweener(Transform tr, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) : base(duration)
        {
            target = tr; this.tr = tr; this.strength = strength; this.vibrato = vibrato; this.randomness = randomness; this.snapping = snapping; this.fadeOut = fadeOut;
            ease = Ease.Linear;
        }
        internal override void Begin()
        {
            start = tr.localPosition;
            int n = Math.Max(2, (int)Math.Round(vibrato * duration));
            points = new Vector3[n + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float s = strength * (fadeOut ? 1 - (float)i / n : 1);
                angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                float r = angle * Mathf.Deg2Rad;
                points[i] = new Vector3((float)Math.Cos(r) * s, (float)Math.Sin(r) * s, 0);
            }
        }
        internal override void Apply(float e)
        {
            float x = Math.Clamp(e, 0, 1) * (points.Length - 1);
            int i = Math.Min((int)x, points.Length - 2);
            Vector3 p = start + Vector3.LerpUnclamped(points[i], points[i + 1], x - i);
            tr.localPosition = snapping ? ShortcutExtensions.Snap(p) : p;
        }
    }
}
