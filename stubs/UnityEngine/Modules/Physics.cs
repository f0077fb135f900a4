// Stand-in for the Unity engine (UnityEngine): physics. No simulation beyond what the code needs: a
// Rigidbody's velocity moves its transform on FixedUpdate (with gravity when it uses it), and casts and
// overlaps hit only the colliders in the scene, by their bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Moves bodies without collisions. AddForce changes velocity at once, and Simulate adds
    /// gravity and then moves the transform; constraints are stored but not used. Casts and
    /// overlaps test enabled colliders on active objects by their axis-aligned bounds.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime; }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public PhysicMaterial material { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(Vector3.one, transform.lossyScale)); } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2f, height, radius * 2f), transform.lossyScale)); } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Engine.AllGameObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            // Each collider is tested by its axis-aligned bounds, and the normal is always the
            // reversed ray direction. Unity tests the collider's real shape and gives the surface
            // normal.
            foreach (var c in Colliders(layerMask))
                if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        // A collider is hit when its bounds, grown by the radius, meet the capsule's segment
        // (point1 + s * (point2 - point1), s in 0..1) moved t along the direction; the least such t, a linear
        // program in (s, t), lies where two of its constraint lines cross.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 u = point2 - point1, d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask))
            {
                // Expand grows the box by the radius on each side, so the capsule is tested
                // against a box. Near the corners it can hit where Unity's true capsule shape
                // would miss.
                var b = c.bounds; b.Expand(radius * 2f);
                var rows = new List<(float s, float t, float c)> { (-1, 0, 0), (1, 0, 1), (0, -1, 0), (0, 1, maxDistance) };
                for (int i = 0; i < 3; i++) { rows.Add((u[i], d[i], b.max[i] - point1[i])); rows.Add((-u[i], -d[i], point1[i] - b.min[i])); }
                float best = float.PositiveInfinity, bestS = 0f;
                foreach (var r in rows)
                    foreach (var q in rows)
                    {
                        float det = r.s * q.t - r.t * q.s;
                        if (Math.Abs(det) < 1e-9f) continue;
                        float s = (r.c * q.t - r.t * q.c) / det, t = (r.s * q.c - r.c * q.s) / det;
                        if (t < best && rows.All(w => w.s * s + w.t * t <= w.c + 1e-3f)) { best = t; bestS = s; }
                    }
                if (best < float.PositiveInfinity)
                    hits.Add(new RaycastHit { collider = c, distance = best, point = point1 + u * bestS + d * best, normal = -d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return OverlapBox(center, halfExtents, Quaternion.identity, AllLayers); }
        /// <summary>
        /// The orientation is ignored and the box stays axis-aligned, unlike Unity, which rotates
        /// it.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            var box = new Bounds(center, halfExtents * 2f);
            return Colliders(layerMask).Where(c => c.bounds.Intersects(box)).ToArray();
        }
        /// <summary>
        /// Pairs are only recorded. No contacts are simulated here, so this changes nothing,
        /// whereas in Unity the pair stops colliding.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) { ignored.Add((collider1, collider2)); ignored.Add((collider2, collider1)); }
            else { ignored.Remove((collider1, collider2)); ignored.Remove((collider2, collider1)); }
        }
    }
}
