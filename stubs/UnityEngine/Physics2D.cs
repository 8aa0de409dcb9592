// Stand-in for the Unity engine (not the engine): simple 2D physics. Boxes and circles, rotation ignored;
// bodies get gravity and forces, are pushed out of static solid colliders, and trigger contacts send
// OnTriggerEnter2D / OnTriggerExit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 offsetValue;
        [SerializeField] private bool isTriggerValue;

        public Vector2 offset
        {
            get => offsetValue;
            set => offsetValue = value;
        }

        public bool isTrigger
        {
            get => isTriggerValue;
            set => isTriggerValue = value;
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public Bounds bounds => new Bounds(Center, HalfSize * 2f);

        internal Vector2 Center => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);
        internal abstract Vector2 HalfSize { get; }
        internal virtual float Radius => -1f;

        public bool OverlapPoint(Vector2 point)
        {
            return Physics.Overlap(this, point, Vector2.zero, 0f, true);
        }

        internal static Vector2 Abs(Vector3 v)
        {
            return new Vector2(Math.Abs(v.x), Math.Abs(v.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 sizeValue = Vector2.one;

        public Vector2 size
        {
            get => sizeValue;
            set => sizeValue = value;
        }

        internal override Vector2 HalfSize => Vector2.Scale(size, Abs(transform.lossyScale)) * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float radiusValue = 0.5f;

        public float radius
        {
            get => radiusValue;
            set => radiusValue = value;
        }

        internal override float Radius => radius * Math.Max(Abs(transform.lossyScale).x, Abs(transform.lossyScale).y);
        internal override Vector2 HalfSize => Vector2.one * Radius;
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] private bool isKinematicValue;
        [SerializeField] private float gravityScaleValue = 1f;
        [SerializeField] private float massValue = 1f;
        internal Vector2 force;
        internal Vector2? moveTarget;

        public Vector2 velocity { get; set; }

        public bool isKinematic
        {
            get => isKinematicValue;
            set => isKinematicValue = value;
        }

        public float gravityScale
        {
            get => gravityScaleValue;
            set => gravityScaleValue = value;
        }

        public float mass
        {
            get => massValue;
            set => massValue = value;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        public void MovePosition(Vector2 position)
        {
            moveTarget = position;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Physics.Query(layerMask).Where(c => Physics.Overlap(c, point, Vector2.one * radius, radius, false)).ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            return OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        }

        /// <summary>
        /// The angle is ignored and the box stays axis-aligned, unlike Unity, which rotates the box
        /// by angle degrees.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            return Physics.Query(layerMask).Where(c => Physics.Overlap(c, point, size * 0.5f, -1f, false)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Physics.Cast(origin, Vector2.zero, direction, distance, layerMask);
        }

        /// <summary>
        /// angle is ignored here too, so the swept box is always axis-aligned.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Physics.Cast(origin, size * 0.5f, direction, distance, layerMask).FirstOrDefault();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                Physics.Ignored.Add(Physics.Key(collider1, collider2));
            }
            else
            {
                Physics.Ignored.Remove(Physics.Key(collider1, collider2));
            }
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return Physics.Ignored.Contains(Physics.Key(collider1, collider2));
        }
    }

    internal static class Physics
    {
        private const float Friction = 0.4f;
        internal static readonly HashSet<long> Ignored = new HashSet<long>();
        private static readonly Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();

        internal static void Reset()
        {
            Ignored.Clear();
            contacts.Clear();
        }

        internal static long Key(Collider2D a, Collider2D b)
        {
            long x = Math.Min(a.GetInstanceID(), b.GetInstanceID());
            long y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
            return (x << 32) | y;
        }

        internal static IEnumerable<Collider2D> Query(int layerMask)
        {
            return Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        // Does the collider overlap a box (radius < 0) or a circle at the given center? Touching is not overlapping,
        // except for points.
        internal static bool Overlap(Collider2D collider, Vector2 center, Vector2 half, float radius, bool touching)
        {
            Vector2 c = collider.Center;
            if (collider.Radius >= 0f && radius >= 0f)
            {
                float reach = collider.Radius + radius;
                return touching ? Vector2.Distance(c, center) <= reach : Vector2.Distance(c, center) < reach;
            }
            Vector2 boxCenter = collider.Radius >= 0f ? center : c;
            Vector2 boxHalf = collider.Radius >= 0f ? half : collider.HalfSize;
            Vector2 circleCenter = collider.Radius >= 0f ? c : center;
            float circleRadius = collider.Radius >= 0f ? collider.Radius : radius;
            if (circleRadius < 0f)
            {
                float dx = Math.Abs(c.x - center.x) - collider.HalfSize.x - half.x;
                float dy = Math.Abs(c.y - center.y) - collider.HalfSize.y - half.y;
                return touching ? dx <= 0f && dy <= 0f : dx < 0f && dy < 0f;
            }
            Vector2 nearest = new Vector2(
                Mathf.Clamp(circleCenter.x, boxCenter.x - boxHalf.x, boxCenter.x + boxHalf.x),
                Mathf.Clamp(circleCenter.y, boxCenter.y - boxHalf.y, boxCenter.y + boxHalf.y));
            float distance = Vector2.Distance(nearest, circleCenter);
            return touching ? distance <= circleRadius : distance < circleRadius;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            return Overlap(a, b.Center, b.HalfSize, b.Radius, false);
        }

        // A box (half size, zero for a ray) swept from the origin along the direction; nearest hits first.
        internal static RaycastHit2D[] Cast(Vector2 origin, Vector2 half, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in Query(layerMask))
            {
                float t = Overlap(collider, origin, half, -1f, half == Vector2.zero) ? 0f : Entry(collider, origin, half, dir);
                if (t >= 0f && t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = t, point = origin + dir * t });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static float Entry(Collider2D collider, Vector2 origin, Vector2 half, Vector2 dir)
        {
            Vector2 min = collider.Center - collider.HalfSize - half;
            Vector2 max = collider.Center + collider.HalfSize + half;
            float enter = 0f;
            float exit = float.MaxValue;
            float[] o = { origin.x, origin.y };
            float[] d = { dir.x, dir.y };
            float[] lo = { min.x, min.y };
            float[] hi = { max.x, max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1f;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            Dictionary<Collider2D, Rigidbody2D> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            List<Collider2D> statics = colliders.Where(c => !c.isTrigger && bodies[c] == null).ToList();
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                // Each body's solid colliders are pushed only out of colliders that have no
                // Rigidbody2D, so two bodies pass through each other, unlike in Unity. No
                // OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D messages are ever
                // sent.
                Move(body, dt, colliders.Where(c => !c.isTrigger && bodies[c] == body).ToList(), statics);
            }
            Triggers(colliders, bodies);
        }

        private static void Move(Rigidbody2D body, float dt, List<Collider2D> own, List<Collider2D> statics)
        {
            if (!body.isKinematic)
            {
                body.velocity += (Physics2D.gravity * body.gravityScale + body.force / body.mass) * dt;
            }
            body.force = Vector2.zero;
            body.position = body.moveTarget ?? body.position + body.velocity * dt;
            body.moveTarget = null;
            if (body.isKinematic)
            {
                return;
            }
            bool grounded = false;
            foreach (Collider2D collider in own)
            {
                foreach (Collider2D solid in statics.Where(s => !Ignored.Contains(Key(collider, s))))
                {
                    Vector2 d = collider.Center - solid.Center;
                    float ox = collider.HalfSize.x + solid.HalfSize.x - Math.Abs(d.x);
                    float oy = collider.HalfSize.y + solid.HalfSize.y - Math.Abs(d.y);
                    if (ox <= 0f || oy <= 0f)
                    {
                        continue;
                    }
                    Vector2 velocity = body.velocity;
                    if (ox < oy)
                    {
                        body.position += new Vector2(d.x >= 0f ? ox : -ox, 0f);
                        velocity.x = 0f;
                    }
                    else
                    {
                        body.position += new Vector2(0f, d.y >= 0f ? oy : -oy);
                        grounded |= d.y >= 0f;
                        velocity.y = 0f;
                    }
                    body.velocity = velocity;
                }
            }
            if (grounded)
            {
                // Friction here is a fixed slowdown of 0.4 × |gravity.y| × gravityScale per second
                // on a grounded body's x speed; with gravityScale 1 and dt 0.02 that is 0.07848
                // per step. Unity instead takes friction from the physics materials of both
                // colliders.
                float slow = Friction * Math.Abs(Physics2D.gravity.y) * body.gravityScale * dt;
                body.velocity = new Vector2(Mathf.MoveTowards(body.velocity.x, 0f, slow), body.velocity.y);
            }
        }

        private static void Triggers(List<Collider2D> colliders, Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    Rigidbody2D bodyA = bodies[a];
                    Rigidbody2D bodyB = bodies[b];
                    long key = Key(a, b);
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || Ignored.Contains(key) || !Live(a) || !Live(b))
                    {
                        continue;
                    }
                    // Messages go out only when the overlap starts or ends; unlike Unity, no
                    // OnTriggerStay2D is sent while the overlap lasts.
                    bool touching = Overlap(a, b);
                    if (touching && !contacts.ContainsKey(key))
                    {
                        contacts[key] = new[] { a, b };
                        Notify(a, b, "OnTriggerEnter2D");
                    }
                    else if (!touching && contacts.Remove(key))
                    {
                        Notify(a, b, "OnTriggerExit2D");
                    }
                }
            }
        }

        private static bool Live(Collider2D collider)
        {
            return !collider.destroyed && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        internal static void Forget(Collider2D collider)
        {
            foreach (KeyValuePair<long, Collider2D[]> contact in contacts.Where(c => c.Value.Contains(collider)).ToList())
            {
                contacts.Remove(contact.Key);
                Notify(contact.Value[0], contact.Value[1], "OnTriggerExit2D");
            }
        }

        private static void Notify(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        private static void Send(Collider2D receiver, Collider2D other, string message)
        {
            List<GameObject> targets = new List<GameObject> { receiver.gameObject };
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != receiver.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (MonoBehaviour behaviour in targets.SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.awoken && !b.destroyed).ToList())
            {
                Engine.Send(behaviour, message, other);
            }
        }
    }
}
