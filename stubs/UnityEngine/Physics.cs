// Stand-in for Unity's physics: box and sphere colliders, rigidbodies moved by their velocity and stopped by solid colliders, queries and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 WorldCenter => transform.position + transform.rotation * center;
        internal abstract float Reach { get; }
        /// <summary>The point of this shape nearest to p, p itself when inside.</summary>
        internal abstract Vector3 Closest(Vector3 p);
        internal abstract bool Hit(Vector3 origin, Vector3 direction, out float distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float Reach => size.magnitude / 2f;

        internal override Vector3 Closest(Vector3 p)
        {
            var q = Quaternion.Inverse(transform.rotation) * (p - WorldCenter);
            q = new Vector3(Mathf.Clamp(q.x, -size.x / 2, size.x / 2), Mathf.Clamp(q.y, -size.y / 2, size.y / 2), Mathf.Clamp(q.z, -size.z / 2, size.z / 2));
            return WorldCenter + transform.rotation * q;
        }

        internal override bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            var inverse = Quaternion.Inverse(transform.rotation);
            var o = inverse * (origin - WorldCenter);
            var d = inverse * direction;
            if (MathF.Abs(o.x) <= size.x / 2 && MathF.Abs(o.y) <= size.y / 2 && MathF.Abs(o.z) <= size.z / 2) { distance = 0; return false; }
            float near = 0f, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(ds[i]) < 1e-8f)
                {
                    if (MathF.Abs(os[i]) > half[i]) { distance = 0; return false; }
                    continue;
                }
                float a = (-half[i] - os[i]) / ds[i], b = (half[i] - os[i]) / ds[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            distance = near;
            return near <= far;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Reach => radius;

        internal override Vector3 Closest(Vector3 p)
        {
            var d = p - WorldCenter;
            return d.magnitude <= radius ? p : WorldCenter + d.normalized * radius;
        }

        internal override bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            var m = origin - WorldCenter;
            float b = Vector3.Dot(m, direction), c = m.sqrMagnitude - radius * radius;
            distance = 0;
            if (c <= 0) return false;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            distance = -b - MathF.Sqrt(disc);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public bool isKinematic;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MoveRotation(Quaternion rot) => rotation = rot;
    }

    public static class Physics
    {
        static HashSet<(int, int)> touching = new();

        static List<Collider> All(int mask, QueryTriggerInteraction query) =>
            PlayerLoop.ActiveObjects().SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.enabled && (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore))
                .ToList();

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, -1);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            All(layerMask, queryTriggerInteraction).Where(c => (c.Closest(position) - position).sqrMagnitude <= radius * radius).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            direction = direction.normalized;
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in All(layerMask, QueryTriggerInteraction.UseGlobal))
                if (c.Hit(origin, direction, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
                }
            return hitInfo.collider != null;
        }

        /// <summary>Every collider within radius of the capsule p1–p2 swept along direction for maxDistance.</summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance)
        {
            var sweep = direction.normalized * maxDistance;
            var hits = new List<RaycastHit>();
            foreach (var c in All(-1, QueryTriggerInteraction.UseGlobal))
            {
                // The distance to a convex shape is convex over the swept parallelogram, so nested ternary searches find its minimum.
                float Gap(float u, float v, out Vector3 at)
                {
                    var p = point1 + (point2 - point1) * u + sweep * v;
                    at = c.Closest(p);
                    return (at - p).magnitude;
                }
                float Along(float v) => Minimize(u => Gap(u, v, out _));
                float best = Minimize(Along, out float sweepAt);
                if (best > radius) continue;
                Minimize(u => Gap(u, sweepAt, out _), out float segmentAt);
                Gap(segmentAt, sweepAt, out var point);
                hits.Add(new RaycastHit { collider = c, point = point, distance = sweepAt * maxDistance });
            }
            return hits.ToArray();
        }

        static float Minimize(Func<float, float> f) => Minimize(f, out _);
        static float Minimize(Func<float, float> f, out float at)
        {
            float lo = 0, hi = 1;
            for (int i = 0; i < 40; i++)
            {
                float a = lo + (hi - lo) / 3, b = hi - (hi - lo) / 3;
                if (f(a) <= f(b)) hi = b; else lo = a;
            }
            at = (lo + hi) / 2;
            return f(at);
        }

        static bool Overlap(Collider a, Collider b)
        {
            var p = a.WorldCenter;
            for (int i = 0; i < 24; i++)
            {
                var q = b.Closest(p);
                p = a.Closest(q);
                if ((p - q).sqrMagnitude < 1e-6f) return true;
            }
            return false;
        }

        static bool Touching(Collider a, Collider b) => (a.WorldCenter - b.WorldCenter).magnitude <= a.Reach + b.Reach && Overlap(a, b);

        /// <summary>Moves a body axis by axis; the part of its move that would push its solid colliders into another object's solid collider, one they did not touch before, is undone.</summary>
        static void Move(Rigidbody body, Vector3 move, List<Collider> solid)
        {
            var own = solid.Where(c => ReferenceEquals(c.GetComponentInParent<Rigidbody>(), body)).ToList();
            var others = solid.Except(own).ToList();
            var before = others.Where(o => own.Any(c => Touching(c, o))).ToHashSet();
            foreach (var part in new[] { new Vector3(move.x, 0, 0), new Vector3(0, move.y, 0), new Vector3(0, 0, move.z) })
            {
                body.position += part;
                if (others.Any(o => !before.Contains(o) && own.Any(c => Touching(c, o)))) body.position -= part;
            }
        }

        /// <summary>One fixed step: moves non-kinematic bodies, then sends OnTriggerEnter for each new trigger contact.</summary>
        internal static void Simulate(float step)
        {
            var solid = All(-1, QueryTriggerInteraction.Ignore);
            foreach (var body in PlayerLoop.ActiveObjects().SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
                if (!body.isKinematic) Move(body, body.linearVelocity * step, solid);
            var all = All(-1, QueryTriggerInteraction.Collide);
            var bodies = all.Select(c => c.GetComponentInParent<Rigidbody>()).ToList();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || bodies[i] is null && bodies[j] is null || ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!Touching(a, b)) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }
}
