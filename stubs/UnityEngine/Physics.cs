// Stand-in for the Unity engine (UnityEngine): plain physics (colliders, rigidbodies, triggers, raycasts).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{

    /// <summary>
    /// Each Step snapshots enabled colliders, moves non-kinematic rigidbodies, snapshots again,
    /// then compares overlapping pairs with the previous step's sets to send trigger and collision
    /// messages before stepping particle systems. Raycasts and OverlapSphere scan Host's colliders
    /// directly. Shapes are only axis-aligned boxes and spheres, so rotating an object never turns
    /// its box, unlike Unity.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotation = 112
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public class Collision
    {
        public Collider collider;
    }

    // A collider's world shape at one moment: box center and half extents, or sphere center and radius (in half.x).
    internal struct Shape
    {
        public Collider c;
        public Vector3 center, half;
        public bool sphere;
        public Rigidbody rb;
    }

    // An axis-aligned box or a sphere at the object's world position (+center, scaled by the parents' scales).
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal override bool EngineEnabled { get { return enabled; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal abstract bool IsSphere { get; }
        internal abstract Vector3 LocalCenter { get; }
        // Box half extents, or the radius in x for a sphere.
        internal abstract Vector3 LocalExtent { get; }

        internal Vector3 Scale()
        {
            Vector3 s = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
                s = Vector3.Scale(s, t.localScale);
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }

        internal Vector3 WorldCenter { get { return transform.position + transform.rotation * Vector3.Scale(LocalCenter, Scale()); } }

        // Half extents of the world box (for a sphere, its radius on every axis).
        internal Vector3 WorldHalf
        {
            get
            {
                Vector3 s = Scale();
                if (IsSphere) { float r = LocalExtent.x * Math.Max(s.x, Math.Max(s.y, s.z)); return new Vector3(r, r, r); }
                return Vector3.Scale(LocalExtent, s);
            }
        }

        internal bool Contains(Vector3 p)
        {
            Vector3 c = WorldCenter, h = WorldHalf;
            if (IsSphere) return (p - c).sqrMagnitude <= h.x * h.x;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y && Math.Abs(p.z - c.z) <= h.z;
        }

        internal Shape Snap() { return new Shape { c = this, center = WorldCenter, half = WorldHalf, sphere = IsSphere, rb = attachedRigidbody }; }

        internal static bool Overlap(Shape a, Shape b, float tolerance)
        {
            Vector3 ca = a.center, ha = a.half, cb = b.center, hb = b.half;
            if (a.sphere && b.sphere) return (ca - cb).magnitude <= ha.x + hb.x + tolerance;
            if (a.sphere || b.sphere)
            {
                if (a.sphere) { Vector3 tc = ca, th = ha; ca = cb; ha = hb; cb = tc; hb = th; }
                // ca/ha is the box, cb/hb.x the sphere.
                Vector3 q = new Vector3(Mathf.Clamp(cb.x, ca.x - ha.x, ca.x + ha.x),
                    Mathf.Clamp(cb.y, ca.y - ha.y, ca.y + ha.y), Mathf.Clamp(cb.z, ca.z - ha.z, ca.z + ha.z));
                return (q - cb).magnitude <= hb.x + tolerance;
            }
            return Math.Abs(ca.x - cb.x) <= ha.x + hb.x + tolerance && Math.Abs(ca.y - cb.y) <= ha.y + hb.y + tolerance
                && Math.Abs(ca.z - cb.z) <= ha.z + hb.z + tolerance;
        }

        internal bool OverlapSphere(Vector3 center, float radius)
        {
            Vector3 c = WorldCenter, h = WorldHalf;
            if (IsSphere) return (c - center).magnitude <= h.x + radius;
            Vector3 q = new Vector3(Mathf.Clamp(center.x, c.x - h.x, c.x + h.x),
                Mathf.Clamp(center.y, c.y - h.y, c.y + h.y), Mathf.Clamp(center.z, c.z - h.z, c.z + h.z));
            return (q - center).magnitude <= radius;
        }

        // Distance along the (unit) ray to the surface, with the surface normal there.
        internal bool RayHit(Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            Vector3 c = WorldCenter, h = WorldHalf;
            dist = 0; normal = Vector3.zero;
            if (IsSphere)
            {
                Vector3 m = o - c;
                float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - h.x * h.x;
                float disc = b * b - cc;
                if (disc < 0) return false;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0) return false;
                dist = t; normal = (o + d * t - c).normalized;
                return true;
            }
            float tmin = 0, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], lo = c[i] - h[i], hi = c[i] + h[i];
                if (Math.Abs(di) < 1e-8f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            dist = tmin;
            Vector3 n = Vector3.zero;
            if (axis >= 0) n[axis] = sign;
            normal = n;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override bool IsSphere { get { return false; } }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtent { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override bool IsSphere { get { return true; } }
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtent { get { return new Vector3(radius, radius, radius); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        /// <summary>
        /// Constraints are only stored in this stub: Integrate never reads them, so frozen position
        /// axes still move, while Unity holds the chosen axes fixed.
        /// </summary>
        public RigidbodyConstraints constraints;
        Vector3 acceleration;

        static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);

        // A mass of 1: the force is the acceleration over the next step.
        public void AddForce(Vector3 force) { acceleration += force; }

        internal void Integrate(float dt, List<Shape> shapes)
        {
            if (isKinematic) { acceleration = Vector3.zero; return; }
            if (useGravity) velocity += Gravity * dt;
            velocity += acceleration * dt;
            acceleration = Vector3.zero;
            Vector3 move = velocity * dt;
            transform.position += move;
            // Contacts are resolved only by lifting a falling or resting body onto the top of a
            // solid collider, and a rising body skips even that. Sideways contact never pushes
            // bodies apart, so a body can pass through walls, unlike Unity's solver.
            if (velocity.y > 0) return;
            // Come to rest on top of a non-trigger collider that was below before the move, or that
            // the body overlaps from above (its centre over the top): Unity pushes it out on top.
            foreach (Shape own in shapes)
            {
                if (own.c.isTrigger || own.rb != this) continue;
                Shape now = own.c.Snap();
                foreach (Shape other in shapes)
                {
                    if (other.c.isTrigger || other.rb == this || !Collider.Overlap(now, other, 0)) continue;
                    float bottom = now.center.y - now.half.y;
                    float top = other.center.y + other.half.y;
                    if (bottom - move.y < top - 0.05f && now.center.y < top) continue;
                    transform.position += new Vector3(0, top - bottom, 0);
                    velocity = new Vector3(velocity.x, 0, velocity.z);
                    now = own.c.Snap();
                }
            }
        }
    }

    public static class Physics
    {

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y)
            {
                return (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2))
                    || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
            }
            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(new PairComparer());
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(new PairComparer());

        internal static void EngineReset()
        {
            triggers.Clear();
            touching.Clear();
        }

        static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static List<Shape> LiveShapes()
        {
            var list = new List<Shape>();
            foreach (Collider c in Host.Components<Collider>()) if (c.enabled) list.Add(c.Snap());
            return list;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0) return;
            List<Shape> shapes = LiveShapes();
            foreach (Rigidbody body in new List<Rigidbody>(Host.Components<Rigidbody>())) body.Integrate(dt, shapes);
            shapes = LiveShapes();

            var nowTriggers = new HashSet<(Collider, Collider)>(new PairComparer());
            var nowTouching = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if ((a.rb == null && b.rb == null) || a.rb == b.rb || a.c.gameObject == b.c.gameObject) continue;
                    if (a.c.isTrigger || b.c.isTrigger)
                    {
                        if (Collider.Overlap(a, b, 0)) nowTriggers.Add((a.c, b.c));
                    }
                    else if (Collider.Overlap(a, b, 0.01f)) nowTouching.Add((a.c, b.c));
                }
            }

            var oldTriggers = triggers;
            var oldTouching = touching;
            triggers = nowTriggers;
            touching = nowTouching;
            // Exits first, so leaving one trigger for another in a single step ends in the new one.
            foreach (var p in oldTriggers)
                if (!nowTriggers.Contains(p) && Live(p.Item1) && Live(p.Item2)) Send(p, "OnTriggerExit");
            foreach (var p in nowTriggers)
                Send(p, oldTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            // Only OnCollisionEnter is sent here, and its Collision carries just the other
            // collider; Unity also sends OnCollisionStay and OnCollisionExit, with contact points,
            // impulse and relative velocity.
            foreach (var p in nowTouching)
            {
                if (oldTouching.Contains(p)) continue;
                Collider a = p.Item1, b = p.Item2;
                if (a == null || b == null) continue;
                Tell(a, "OnCollisionEnter", new Collision { collider = b });
                Tell(b, "OnCollisionEnter", new Collision { collider = a });
            }

            foreach (ParticleSystem ps in new List<ParticleSystem>(Host.Components<ParticleSystem>())) ps.Step();
        }

        static void Send((Collider, Collider) p, string method)
        {
            Collider a = p.Item1, b = p.Item2;
            if (a == null || b == null) return;
            Tell(a, method, b);
            Tell(b, method, a);
        }

        // To the collider's object, and to its rigidbody's object when that is a parent.
        static void Tell(Collider c, string method, object arg)
        {
            if (c == null) return;
            Rigidbody rb = c.attachedRigidbody;
            GameObject go = c.gameObject;
            go.Message(method, arg);
            if (rb != null && rb.gameObject != go) rb.gameObject.Message(method, arg);
        }

        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        // The nearest collider along the ray; colliders holding the origin and those `skip` answers true for are passed over.
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int mask, bool hitTriggers,
            Predicate<Collider> skip, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 d = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Host.Components<Collider>())
            {
                if (!c.enabled || (c.isTrigger && !hitTriggers) || !InMask(c, mask) || c.Contains(origin)) continue;
                if (skip != null && skip(c)) continue;
                float t; Vector3 n;
                if (!c.RayHit(origin, d, out t, out n) || t > best) continue;
                best = t; found = true;
                hit = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = n };
            }
            return found;
        }

        internal static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        /// <summary>
        /// The overloads without a mask pass -1, which includes the Ignore Raycast layer, and every
        /// Raycast here passes over triggers; Unity's defaults skip that layer and, with
        /// queriesHitTriggers left true, do hit triggers.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask, false, null, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider c in Host.Components<Collider>())
                if (c.enabled && InMask(c, layerMask) && c.OverlapSphere(position, radius)) list.Add(c);
            return list.ToArray();
        }
    }
}
