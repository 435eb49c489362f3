// Stand-in for the Unity engine's 2D physics: bodies move by their velocity and MovePosition, kinematic ones
// too; a body made kinematic stops where it is, until a velocity is given to it again; drag slows the others.
// Colliders report trigger overlaps and answer raycasts. No forces between bodies are computed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        bool kinematic;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        internal Vector2? movePosition;
        internal float? moveRotation;

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }

        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                }
            }
        }

        public void MovePosition(Vector2 p) { movePosition = p; }
        public void MoveRotation(float angle) { moveRotation = angle; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!isKinematic) velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// gravityScale is never read, so dynamic bodies do not fall here, unlike Unity, which adds
        /// Physics2D.gravity scaled by it on each step.
        /// </summary>
        internal void Step(float dt)
        {
            if (!isKinematic) velocity /= 1f + dt * drag;
            if (movePosition.HasValue) position = movePosition.Value;
            else position += velocity * dt;
            if (moveRotation.HasValue) rotation = moveRotation.Value;
            else if (angularVelocity != 0) rotation += angularVelocity * dt;
            movePosition = null;
            moveRotation = null;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World-space outline: a circle (centre, radius) or a convex polygon.
        internal abstract Vector2[] Polygon();
        internal virtual float Radius() { return 0; }
        internal Vector2 Center() { return transform.TransformPoint(offset); }
        internal bool Live { get { return enabledValue && gameObject.activeInHierarchy; } }

        public bool OverlapPoint(Vector2 p) { return Physics2D.Overlaps(this, p); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2[] Polygon() { return null; }

        internal override float Radius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2[] Polygon()
        {
            Vector2 h = size / 2;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Vector2[] Polygon() { return points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(); }
    }

    public class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float distance = 1f;
        public float frequency = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        static List<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.Live).ToList();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt);

            List<Collider2D> all = Colliders();
            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (Overlap(a, b)) now.Add(a.id < b.id ? Tuple.Create(a, b) : Tuple.Create(b, a));
                }
            foreach (Tuple<Collider2D, Collider2D> p in touching.Where(p => !now.Contains(p)).ToList())
            {
                touching.Remove(p);
                Send(p, "OnTriggerExit2D");
            }
            // Pairs that stay overlapping get no OnTriggerStay2D here, unlike Unity, which sends
            // it while the overlap lasts.
            foreach (Tuple<Collider2D, Collider2D> p in now.Where(p => !touching.Contains(p)).ToList())
            {
                touching.Add(p);
                Send(p, "OnTriggerEnter2D");
            }
        }

        static void Send(Tuple<Collider2D, Collider2D> p, string message)
        {
            if (!p.Item1.destroyed) Engine.SendMessage(p.Item1.gameObject, message, p.Item2);
            if (!p.Item2.destroyed) Engine.SendMessage(p.Item2.gameObject, message, p.Item1);
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2[] pa = a.Polygon(), pb = b.Polygon();
            if (pa == null && pb == null) return (a.Center() - b.Center()).magnitude < a.Radius() + b.Radius();
            if (pa == null) return CirclePolygon(a.Center(), a.Radius(), pb);
            if (pb == null) return CirclePolygon(b.Center(), b.Radius(), pa);
            return !Separated(pa, pb) && !Separated(pb, pa);
        }

        internal static bool Overlaps(Collider2D c, Vector2 p)
        {
            Vector2[] poly = c.Polygon();
            return poly == null ? (p - c.Center()).magnitude <= c.Radius() : CirclePolygon(p, 0, poly);
        }

        static bool CirclePolygon(Vector2 c, float r, Vector2[] poly)
        {
            if (Inside(c, poly)) return true;
            for (int i = 0; i < poly.Length; i++)
                if ((ClosestOnSegment(c, poly[i], poly[(i + 1) % poly.Length]) - c).magnitude < r) return true;
            return false;
        }

        static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return a + ab * t;
        }

        static bool Separated(Vector2[] a, Vector2[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 e = a[(i + 1) % a.Length] - a[i], n = new Vector2(-e.y, e.x);
                float minA = a.Min(p => Vector2.Dot(p, n)), maxA = a.Max(p => Vector2.Dot(p, n));
                float minB = b.Min(p => Vector2.Dot(p, n)), maxB = b.Max(p => Vector2.Dot(p, n));
                if (maxA < minB || maxB < minA) return true;
            }
            return false;
        }

        /// <summary>
        /// The default mask of -1 also hits the Ignore Raycast layer, unlike Unity's default, which
        /// leaves that layer out.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float? t = Hit(c, origin, d);
                if (t.HasValue && t.Value <= distance)
                {
                    Vector2 point = origin + d * t.Value;
                    // The normal points from the collider's centre to the hit point, which for
                    // boxes and polygons differs from Unity's normal of the edge that was hit.
                    hits.Add(new RaycastHit2D { collider = c, distance = t.Value, point = point, normal = t.Value == 0 ? -d : (point - c.Center()).normalized });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static float? Hit(Collider2D c, Vector2 o, Vector2 d)
        {
            Vector2[] poly = c.Polygon();
            if (poly == null)
            {
                Vector2 m = o - c.Center();
                float r = c.Radius(), b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
                if (cc <= 0) return 0;
                float disc = b * b - cc;
                if (b > 0 || disc < 0) return null;
                return -b - (float)Math.Sqrt(disc);
            }
            if (Inside(o, poly)) return 0;
            float? best = null;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
                float den = d.x * e.y - d.y * e.x;
                if (Math.Abs(den) < 1e-9f) continue;
                Vector2 ao = a - o;
                float t = (ao.x * e.y - ao.y * e.x) / den, u = (ao.x * d.y - ao.y * d.x) / den;
                if (t >= 0 && u >= 0 && u <= 1 && (best == null || t < best)) best = t;
            }
            return best;
        }
    }
}
