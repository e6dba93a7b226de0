// Stands in for DOTween's path tweens (DOPath / DOLocalPath, PathType, PathMode, SetLookAt) and for
// DOTween Pro's DOTweenPath component. Written from the game's calls; not DOTween's source.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    /// <summary>Kept for the callers; orientation comes only from SetLookAt.</summary>
    public enum PathMode { Ignore, Full3D }

    /// <summary>Moves at constant speed along a polyline through the current position and the waypoints (a Catmull-Rom curve sampled resolution times a segment).</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly Transform tr; readonly bool local; readonly Func<Vector3[]> waypoints; readonly PathType type; readonly int resolution;
        List<Vector3> pts; float[] at;
        bool lookAt; float lookAhead; Vector3 forward, up;

        internal PathTweener(Transform tr, bool local, Func<Vector3[]> waypoints, float duration, PathType type, int resolution) : base(duration)
        {
            target = tr; this.tr = tr; this.local = local; this.waypoints = waypoints; this.type = type; this.resolution = Math.Max(resolution, 1);
        }

        internal void LookAt(float lookAhead, Vector3? forwardDirection, Vector3? up)
        {
            lookAt = true;
            this.lookAhead = Math.Max(lookAhead, 1e-4f);
            forward = forwardDirection ?? Vector3.forward;
            this.up = up ?? Vector3.up;
        }

        internal override void Begin()
        {
            var wps = new List<Vector3> { local ? tr.localPosition : tr.position };
            wps.AddRange(waypoints() ?? new Vector3[0]);
            pts = new List<Vector3> { wps[0] };
            for (int i = 1; i < wps.Count; i++)
            {
                if (type == PathType.Linear) { pts.Add(wps[i]); continue; }
                Vector3 p0 = wps[Math.Max(i - 2, 0)], p1 = wps[i - 1], p2 = wps[i], p3 = wps[Math.Min(i + 1, wps.Count - 1)];
                for (int k = 1; k <= resolution; k++) pts.Add(CatmullRom(p0, p1, p2, p3, (float)k / resolution));
            }
            at = new float[pts.Count];
            for (int i = 1; i < pts.Count; i++) at[i] = at[i - 1] + (pts[i] - pts[i - 1]).magnitude;
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
        }

        Vector3 PointAt(float e)
        {
            float length = at[at.Length - 1];
            if (length <= 0) return pts[0];
            float d = Math.Clamp(e, 0, 1) * length;
            int i = 1;
            while (i < at.Length - 1 && at[i] < d) i++;
            float seg = at[i] - at[i - 1];
            return seg <= 0 ? pts[i] : Vector3.LerpUnclamped(pts[i - 1], pts[i], (d - at[i - 1]) / seg);
        }

        internal override void Apply(float e)
        {
            Vector3 p = PointAt(e);
            if (local) tr.localPosition = p; else tr.position = p;
            if (!lookAt) return;
            Vector3 dir = e + lookAhead <= 1 ? PointAt(e + lookAhead) - p : p - PointAt(e - lookAhead);
            if (dir.sqrMagnitude < 1e-12f) return;
            Quaternion q = Look(dir, up) * Quaternion.Inverse(Look(forward, up));
            if (local) tr.localRotation = q; else tr.rotation = q;
        }

        /// <summary>The rotation turning +Z to dir with +Y toward up (identity for a zero dir).</summary>
        static Quaternion Look(Vector3 dir, Vector3 up)
        {
            if (dir.sqrMagnitude < 1e-12f) return Quaternion.identity;
            Vector3 z = dir.normalized;
            Vector3 x = Vector3.Cross(up, z);
            if (x.sqrMagnitude < 1e-12f) x = Vector3.Cross(Math.Abs(z.x) < 0.9f ? Vector3.right : Vector3.forward, z);
            x = x.normalized;
            Vector3 y = Vector3.Cross(z, x);
            // rotation matrix with columns x, y, z, as a quaternion
            float trace = x.x + y.y + z.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s, 0.25f * s);
            }
            if (x.x > y.y && x.x > z.z)
            {
                float s = (float)Math.Sqrt(1 + x.x - y.y - z.z) * 2;
                return new Quaternion(0.25f * s, (y.x + x.y) / s, (z.x + x.z) / s, (y.z - z.y) / s);
            }
            if (y.y > z.z)
            {
                float s = (float)Math.Sqrt(1 + y.y - x.x - z.z) * 2;
                return new Quaternion((y.x + x.y) / s, 0.25f * s, (z.y + y.z) / s, (z.x - x.z) / s);
            }
            float s2 = (float)Math.Sqrt(1 + z.z - x.x - y.y) * 2;
            return new Quaternion((z.x + x.z) / s2, (z.y + y.z) / s2, 0.25f * s2, (x.y - y.x) / s2);
        }
    }

    /// <summary>DOTween Pro's path component: on Awake it starts a path tween of its object through wps (read when the tween starts), reachable as tween.</summary>
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1;
        public int loops = 1;
        public LoopType loopType;
        public PathType pathType;
        public bool isLocal;
        public List<Vector3> wps = new List<Vector3>();
        [NonSerialized] public Tween tween;

        void Awake()
        {
            var t = new PathTweener(transform, isLocal, () => wps.ToArray(), duration, pathType, 10);
            t.SetLoops(loops, loopType);
            tween = t;
        }

        void OnDestroy() => tween?.Kill();
    }
}
