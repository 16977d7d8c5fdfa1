// Stand-in for the Unity engine: Physics (ray casts against box colliders, trigger enter/exit, collision enter), colliders, rigidbodies, rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ray casts test only the axis-aligned boxes given by Collider.Box. Trigger and collision
    /// messages come from comparing this step's overlapping collider pairs with the previous step's
    /// pairs, and only enter and trigger-exit messages are sent.
    /// </summary>
    public struct Ray
    {
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
        public override string ToString() => "Origin: " + origin + ", Dir: " + dir;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.par) { var r = (Rigidbody)t.go.Find(typeof(Rigidbody)); if (r != null) return r; } return null; } }
        /// <summary>
        /// Any collider that does not override Box is a single point at its transform here, whereas
        /// Unity gives every collider shape a real volume.
        /// </summary>
        internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.position; }
        internal static void Around(Vector3 c, Vector3 half, out Vector3 min, out Vector3 max)
        {
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = c - half; max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            var s = transform.lossyScale;
            Around(transform.TransformPoint(center), new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) * 0.5f, out min, out max);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider> Live() =>
            World.objects.Where(g => !g.destroyed && g.ActiveH()).SelectMany(g => g.comps.OfType<Collider>()).Where(c => !c.destroyed && c.en).ToArray();

        internal static bool Hit(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            c.Box(out var min, out var max);
            Vector3 o = ray.origin, d = ray.direction;
            float t0 = 0f, t1 = maxDistance;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float a = (lo - oi) / di, b = (hi - oi) / di;
                float s = -Math.Sign(di);
                if (a > b) (a, b) = (b, a);
                if (a > t0) { t0 = a; axis = i; sign = s; }
                if (b < t1) t1 = b;
                if (t0 > t1) return false;
            }
            // A ray starting inside a box never moves t0 off 0, so it hits at distance 0 with
            // normal -direction here; Unity's Raycast does not report colliders that contain the
            // ray's origin.
            var n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : axis == 2 ? new Vector3(0, 0, sign) : -d;
            hit = new RaycastHit { collider = c, distance = t0, point = ray.GetPoint(t0), normal = n };
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool got = false;
            foreach (var c in Live())
                if (((1 << c.go.layer) & layerMask) != 0 && Hit(c, ray, maxDistance, out var h) && (!got || h.distance < hitInfo.distance)) { hitInfo = h; got = true; }
            return got;
        }

        // Triggers: pairs of enabled colliders on active objects, one side with a Rigidbody, one side a trigger;
        // two solid colliders paired the same way collide (OnCollisionEnter, with a Collision).
        static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();
        internal static void Reset() => touching.Clear();

        static bool Overlap(Collider a, Collider b)
        {
            a.Box(out var amin, out var amax); b.Box(out var bmin, out var bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /// <summary>
        /// Unlike Unity, this stub sends no OnTriggerStay, OnCollisionStay or OnCollisionExit, and
        /// it pairs colliders whether or not the Rigidbody is kinematic.
        /// </summary>
        internal static void StepTriggers()
        {
            var cols = Live().ToList();
            var bodies = cols.Where(c => c.attachedRigidbody != null).ToList();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            foreach (var a in bodies)
                foreach (var b in cols)
                {
                    if (ReferenceEquals(a, b) || ReferenceEquals(a.attachedRigidbody, b.attachedRigidbody)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (!now.ContainsKey(key) && Overlap(a, b)) now[key] = a.id < b.id ? (a, b) : (b, a);
                }
            var alive = new HashSet<Collider>(cols, ReferenceEqualityComparer.Instance);
            foreach (var kv in touching)
                if (!now.ContainsKey(kv.Key) && alive.Contains(kv.Value.Item1) && alive.Contains(kv.Value.Item2) && Trigger(kv.Value)) Tell(kv.Value, "OnTriggerExit");
            foreach (var kv in now) if (!touching.ContainsKey(kv.Key)) Tell(kv.Value, Trigger(kv.Value) ? "OnTriggerEnter" : "OnCollisionEnter");
            touching = now;
        }

        static bool Trigger((Collider a, Collider b) k) => k.a.isTrigger || k.b.isTrigger;

        static void Tell((Collider a, Collider b) k, string message)
        {
            foreach (var (self, other) in new[] { (k.a, k.b), (k.b, k.a) })
                if (!self.destroyed && self.go.live && self.go.ActiveH() && !other.destroyed)
                    foreach (var c in self.go.comps.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) World.Send(mb, message, Trigger(k) ? (object)other : new Collision { collider = other }, true);
        }
    }
}
