// Stand-in for the Unity engine's 2D physics, plain: rigidbodies under gravity and forces, box
// colliders, OnTriggerEnter2D when a moving body's collider first overlaps another (swept, so a
// fast body cannot pass through a thin one between steps), LinecastAll and CircleCast. There is
// no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic, simulated = true, freezeRotation;
        [NonSerialized] internal Vector2 force;

        public float rotation
        {
            get => transform.rotation.Angle2D;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }
        public void MoveRotation(float angle) => rotation = angle;
        /// <summary>The default force mode: the force acts over the next physics step.</summary>
        public void AddForce(Vector2 f) => force += f;
    }

    public class Joint2D : Behaviour { }
    public class HingeJoint2D : Joint2D { }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody => Body;
        internal Rigidbody2D Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
        internal virtual (Vector2 center, Vector2 half) Box => (transform.position, Vector2.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>The world-space box that holds the rotated, scaled rectangle.</summary>
        internal override (Vector2 center, Vector2 half) Box
        {
            get
            {
                var s = transform.LossyScale;
                float hx = Math.Abs(s.x * size.x / 2), hy = Math.Abs(s.y * size.y / 2);
                float a = transform.rotation.Angle2D * Mathf.Deg2Rad, c = Math.Abs(Mathf.Cos(a)), n = Math.Abs(Mathf.Sin(a));
                // Overlaps and casts use this axis-aligned box, so a rotated collider also counts
                // as hit in the empty corners around its rectangle; Unity tests the rotated shape
                // itself.
                return (transform.TransformPoint(offset), new Vector2(c * hx + n * hy, n * hx + c * hy));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float FixedStep = 0.02f;
        static float accumulated;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => EngineHost.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>())
            .Where(c => c.enabled && !c.destroyed && (c.Body == null || c.Body.simulated)).ToList();

        internal static void Step(float dt)
        {
            for (accumulated += dt; accumulated >= FixedStep - 1e-5f; accumulated -= FixedStep)
            {
                // Kinematic bodies are left out, so they never move by their velocity; in Unity a
                // kinematic Rigidbody2D still moves by its velocity, only without gravity or
                // forces.
                var bodies = EngineHost.objects.Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.components.OfType<Rigidbody2D>())
                    .Where(b => b.simulated && !b.isKinematic && !b.destroyed).ToList();
                foreach (var rb in bodies)
                {
                    if (rb.destroyed || !rb.simulated) continue;
                    rb.velocity += gravity * rb.gravityScale * FixedStep + rb.force / rb.mass * FixedStep;
                    rb.force = Vector2.zero;
                    Vector2 move = rb.velocity * FixedStep;
                    rb.transform.position += (Vector3)move;
                    Triggers(rb, move);
                }
            }
        }

        static void Triggers(Rigidbody2D rb, Vector2 move)
        {
            var all = Colliders();
            var hits = new List<(float t, Collider2D own, Collider2D other)>();
            foreach (var own in all.Where(c => c.Body == rb))
            {
                var (center, half) = own.Box;
                foreach (var other in all.Where(c => c.Body != rb))
                {
                    var (oc, oh) = other.Box;
                    float? t = Enter(center - move, center, oc, oh + half);
                    if (t == null) touching.Remove((own, other));
                    else if (touching.Add((own, other))) hits.Add((t.Value, own, other));
                }
            }
            foreach (var (_, own, other) in hits.OrderBy(h => h.t))
            {
                if (own.destroyed || other.destroyed || !own.enabled) continue;
                // Sent for every pair that starts to overlap, because Collider2D has no isTrigger
                // here; Unity sends OnTriggerEnter2D only when one of the two is a trigger, and
                // OnCollisionEnter2D otherwise.
                Notify(own, other);
                Notify(other, own);
            }
        }

        static void Notify(Collider2D to, Collider2D other)
        {
            var targets = new List<GameObject> { to.gameObject };
            if (to.Body != null && to.Body.gameObject != to.gameObject) targets.Add(to.Body.gameObject);
            foreach (var b in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (!b.destroyed) EngineHost.Send(b, "OnTriggerEnter2D", other);
        }

        /// <summary>Where along the segment from a to b (0..1) it first lies in the box, or null.</summary>
        static float? Enter(Vector2 a, Vector2 b, Vector2 center, Vector2 half)
        {
            float t0 = 0, t1 = 1;
            float[] start = { a.x, a.y }, dir = { b.x - a.x, b.y - a.y }, min = { center.x - half.x, center.y - half.y }, max = { center.x + half.x, center.y + half.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (start[i] < min[i] || start[i] > max[i]) return null;
                    continue;
                }
                float u = (min[i] - start[i]) / dir[i], v = (max[i] - start[i]) / dir[i];
                t0 = Math.Max(t0, Math.Min(u, v));
                t1 = Math.Min(t1, Math.Max(u, v));
                if (t0 > t1) return null;
            }
            return t0;
        }

        static RaycastHit2D[] Cast(Vector2 a, Vector2 b, float radius) => Colliders()
            .Select(c => (c, t: Enter(a, b, c.Box.center, c.Box.half + new Vector2(radius, radius))))
            .Where(h => h.t != null).OrderBy(h => h.t)
            .Select(h => new RaycastHit2D { collider = h.c, point = a + (b - a) * h.t.Value, distance = (b - a).magnitude * h.t.Value })
            .ToArray();

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) => Cast(start, end, 0);

        /// <summary>
        /// Unity's default distance is infinite; here a cast ends 100000 units out.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = 1e5f) =>
            Cast(origin, origin + direction.normalized * distance, radius).FirstOrDefault();
    }
}
