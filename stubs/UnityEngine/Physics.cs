// Stand-in for Unity's 2D and 3D physics: colliders hold their shape; Physics2D answers point and
// ray tests against BoxCollider2D / PolygonCollider2D in world space. No simulation runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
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
        public Vector2[] points { get; set; } = new Vector2[0];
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

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Hits(Vector2 point) =>
            Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && c.OverlapPoint(point))
                .OrderByDescending(c => c.GetComponent<SpriteRenderer>()?.sortingOrder ?? 0).ThenBy(c => c.transform.position.z);
        public static Collider2D OverlapPoint(Vector2 point) => Hits(point).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point) => Hits(point).ToArray();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            new RaycastHit2D { collider = Hits(origin).FirstOrDefault(), point = origin };
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void MovePosition(Vector3 position) => transform.position = position;
        public void AddForce(Vector3 force) => velocity += force;
    }

    public static class Physics
    {
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) =>
            Engine.FindObjects(typeof(BoxCollider)).Cast<BoxCollider>().Where(c => c.enabled &&
                Math.Abs(c.transform.position.x - center.x) <= halfExtents.x + c.size.x / 2 &&
                Math.Abs(c.transform.position.y - center.y) <= halfExtents.y + c.size.y / 2).ToArray();
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }
}
