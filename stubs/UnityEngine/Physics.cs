// Stand-in for Unity's 2D and 3D physics: colliders hold their shape; Physics2D answers point
// tests against BoxCollider2D / PolygonCollider2D in world space. No simulation runs; trigger
// messages come from the colliders' world bounds overlapping (Triggers, below).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// Get-only, so it stays zero; Unity's offset can be set.
        /// </summary>
        public Vector2 offset { get; }
        /// <summary>
        /// A shape other than a box or a polygon holds no point in this stub; Unity tests every
        /// collider type.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point) => false;
        /// <summary>The point in the collider's own space; false where a zero scale flattens the collider, which then holds no point.</summary>
        protected bool Local(Vector2 point, out Vector2 local)
        {
            local = (Vector2)transform.InverseTransformPoint(point) - offset;
            Vector3 scale = transform.lossyScale;
            return scale.x != 0 && scale.y != 0;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override bool OverlapPoint(Vector2 point)
        {
            return Local(point, out Vector2 p) && Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>
        /// Get-only and empty, so a polygon here holds no point and gives no trigger corners;
        /// Unity's points can be set.
        /// </summary>
        public Vector2[] points { get; } = new Vector2[0];
        public override bool OverlapPoint(Vector2 point)
        {
            if (!Local(point, out Vector2 p)) return false;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > p.y) != (points[j].y > p.y) &&
                    p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Sorted by the SpriteRenderer's sortingOrder, highest first, then by z; Unity sorts these
        /// results by increasing z only.
        /// </summary>
        static IEnumerable<Collider2D> Hits(Vector2 point) =>
            Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && c.OverlapPoint(point))
                .OrderByDescending(c => c.GetComponent<SpriteRenderer>()?.sortingOrder ?? 0).ThenBy(c => c.transform.position.z);
        public static Collider2D[] OverlapPointAll(Vector2 point) => Hits(point).ToArray();
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 position => transform.position;
        public void MovePosition(Vector3 position) => transform.position = position;
        /// <summary>
        /// Empty body: no force is applied, unlike Unity.
        /// </summary>
        public void AddForce(Vector3 force) { }
    }

    public static class Physics
    {
        /// <summary>
        /// Only BoxColliders, tested by transform position and size on x and y alone, with no z,
        /// rotation or scale; Unity tests every 3D collider against the full box.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) =>
            Engine.FindObjects(typeof(BoxCollider)).Cast<BoxCollider>().Where(c => c.enabled &&
                Math.Abs(c.transform.position.x - center.x) <= halfExtents.x + c.size.x / 2 &&
                Math.Abs(c.transform.position.y - center.y) <= halfExtents.y + c.size.y / 2).ToArray();
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }

    /// <summary>
    /// Trigger messages, checked each frame before Update: a collider on a rigidbody's object and another collider
    /// of the same dimension, one of the two a trigger, whose world bounds start to overlap send OnTriggerEnter(2D)
    /// to the scripts of both objects (each given the other collider), and OnTriggerExit(2D) when they stop. A
    /// collider destroyed, disabled or deactivated leaves its pairs without a message.
    /// </summary>
    internal static class Triggers
    {
        static readonly List<Component> bodies = new List<Component>();
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

        static Triggers() => Engine.OnReset += () => { bodies.Clear(); touching.Clear(); };

        internal static void Added(Component c)
        {
            if (c is Rigidbody || c is Rigidbody2D) bodies.Add(c);
        }

        internal static void Step()
        {
            bodies.RemoveAll(b => !Object.Alive(b));
            var now = new HashSet<(Component, Component)>();
            var moving = bodies.Where(b => b.gameObject.activeInHierarchy).Select(b => b.gameObject).ToList();
            if (moving.Count > 0)
            {
                var all = Engine.FindObjects(typeof(Collider2D)).Concat(Engine.FindObjects(typeof(Collider))).Cast<Component>().Where(On).ToList();
                foreach (var a in all.Where(c => moving.Contains(c.gameObject)))
                    foreach (var b in all)
                        if (b != a && b is Collider2D == a is Collider2D && (Trigger(a) || Trigger(b)) && Overlap(a, b))
                            now.Add(a._id < b._id ? (a, b) : (b, a));
            }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send("OnTriggerEnter", p);
            foreach (var p in touching.Where(p => !now.Contains(p) && On(p.Item1) && On(p.Item2)).ToList()) Send("OnTriggerExit", p);
            touching = now;
        }

        static bool On(Component c) => Object.Alive(c) && c.gameObject.activeInHierarchy && (c is Collider2D c2 ? c2.enabled : ((Collider)c).enabled);
        static bool Trigger(Component c) => c is Collider2D c2 ? c2.isTrigger : ((Collider)c).isTrigger;

        static void Send(string message, (Component, Component) pair)
        {
            string name = message + (pair.Item1 is Collider2D ? "2D" : "");
            foreach (var (self, other) in new[] { pair, (pair.Item2, pair.Item1) })
                foreach (var mb in self.GetComponents<MonoBehaviour>()) Engine.Call(mb, name, other);
        }

        static bool Overlap(Component a, Component b)
        {
            Vector3[] p = Corners(a), q = Corners(b);
            if (p.Length == 0 || q.Length == 0) return false;
            bool Apart(Func<Vector3, float> axis) => p.Max(axis) <= q.Min(axis) || q.Max(axis) <= p.Min(axis);
            return !Apart(v => v.x) && !Apart(v => v.y) && (a is Collider2D || !Apart(v => v.z));
        }

        /// <summary>The collider's shape in world space: its box's corners or its polygon's points.</summary>
        static Vector3[] Corners(Component c)
        {
            var t = c.transform;
            switch (c)
            {
                case BoxCollider2D b:
                    return new[] { (-1, -1), (-1, 1), (1, -1), (1, 1) }
                        .Select(s => t.TransformPoint(new Vector3(b.offset.x + s.Item1 * b.size.x / 2, b.offset.y + s.Item2 * b.size.y / 2, 0))).ToArray();
                case PolygonCollider2D poly:
                    return poly.points.Select(v => t.TransformPoint(v + poly.offset)).ToArray();
                case BoxCollider box:
                    return Enumerable.Range(0, 8).Select(i => t.TransformPoint(new Vector3(
                        ((i & 1) * 2 - 1) * box.size.x / 2, ((i >> 1 & 1) * 2 - 1) * box.size.y / 2, ((i >> 2) * 2 - 1) * box.size.z / 2))).ToArray();
                default:
                    return new Vector3[0];
            }
        }
    }
}
