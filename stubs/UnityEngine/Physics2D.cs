// Stand-in for Unity's 2D physics (UnityEngine), plain: box or circle bounds around
// transform.position. A dynamic Rigidbody2D falls under gravity and moves by its velocity each
// fixed step, stopping on each axis where it meets a solid collider (that velocity becomes 0);
// touching pairs get OnCollisionEnter2D/Exit2D, triggers get OnTriggerEnter2D/Exit2D and stop
// nothing. Kinematic bodies move by their velocity or MovePosition and go through everything.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        /// <summary>
        /// No step reads friction, so bodies slide with none; in Unity the material's friction
        /// slows colliders sliding against each other.
        /// </summary>
        public float friction = 0.4f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float rotation;
        public bool isKinematic;
        internal Vector2 force;
        internal float torque;
        internal Vector2? target;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position) { target = position; }

        /// <summary>A force acts over the next fixed step, on a mass of 1.</summary>
        public void AddForce(Vector2 f) { force += f; }
        /// <summary>
        /// The position is ignored, so this adds no torque; in Unity a force applied away from the
        /// centre of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position) { force += f; }
        public void AddTorque(float t) { torque += t; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;

        internal virtual Vector2 Extents { get { return Vector2.zero; } }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; !(t is null); t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (!(rb is null)) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector2 c = (Vector2)transform.position + offset;
                return new Bounds(c, Extents * 2f);
            }
        }

        public bool IsTouching(Collider2D other) { return Physics2D.Touching(this, other); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents { get { return size * 0.5f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle collides as its square bounding box here, so corners meet where the real circle
        /// would not; Unity tests the circle itself.
        /// </summary>
        internal override Vector2 Extents { get { return new Vector2(radius, radius); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        const float Skin = 0.01f, Tiny = 1e-4f;
        internal static bool moving;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();

        internal static bool Touching(Collider2D a, Collider2D b)
        {
            if (a is null || b is null || !a.isActiveAndEnabled || !b.isActiveAndEnabled) return false;
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x <= y.max.x + Skin && x.max.x >= y.min.x - Skin && x.min.y <= y.max.y + Skin && x.max.y >= y.min.y - Skin;
        }

        static float Overlap(float aMin, float aMax, float bMin, float bMax) { return System.Math.Min(aMax, bMax) - System.Math.Max(aMin, bMin); }

        // How far the body may go along one axis before one of its colliders meets a solid one.
        static float Sweep(List<Collider2D> own, List<Collider2D> solids, int axis, float delta)
        {
            foreach (var a in own)
                foreach (var b in solids)
                {
                    Bounds x = a.bounds, y = b.bounds;
                    float across = axis == 0 ? Overlap(x.min.y, x.max.y, y.min.y, y.max.y) : Overlap(x.min.x, x.max.x, y.min.x, y.max.x);
                    if (across <= Tiny) continue;
                    float aMin = axis == 0 ? x.min.x : x.min.y, aMax = axis == 0 ? x.max.x : x.max.y;
                    float bMin = axis == 0 ? y.min.x : y.min.y, bMax = axis == 0 ? y.max.x : y.max.y;
                    if (delta > 0 && aMax <= bMin + Tiny && aMax + delta > bMin) delta = System.Math.Max(0f, bMin - aMax);
                    if (delta < 0 && aMin >= bMax - Tiny && aMin + delta < bMax) delta = System.Math.Min(0f, bMax - aMin);
                }
            return delta;
        }

        internal static void Step(float dt)
        {
            moving = false;
            var colliders = Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var bodies = Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList();
            foreach (var rb in bodies)
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += (gravity + rb.force) * dt;
                    rb.angularVelocity += rb.torque * dt;
                }
                rb.force = Vector2.zero;
                rb.torque = 0f;
                // Rotation stays in this field only: the transform and the collider boxes never
                // turn, while Unity rotates the body's transform and colliders with it.
                rb.rotation += rb.angularVelocity * dt;
                Vector2 d = rb.target.HasValue ? rb.target.Value - rb.position : rb.velocity * dt;
                rb.target = null;
                if (d.magnitude <= 0f) continue;
                var own = colliders.Where(c => !c.isTrigger && ReferenceEquals(c.attachedRigidbody, rb)).ToList();
                if (rb.isKinematic || own.Count == 0) { rb.position += d; continue; }
                // Other dynamic bodies count as fixed walls here, so a moving body stops against
                // them instead of pushing them as it would in Unity.
                var solids = colliders.Where(c => !c.isTrigger && !ReferenceEquals(c.attachedRigidbody, rb)).ToList();
                float dx = Sweep(own, solids, 0, d.x);
                if (dx != d.x) rb.velocity = new Vector2(0f, rb.velocity.y);
                rb.position += new Vector2(dx, 0f);
                float dy = Sweep(own, solids, 1, d.y);
                if (dy != d.y) rb.velocity = new Vector2(rb.velocity.x, 0f);
                rb.position += new Vector2(0f, dy);
                if (System.Math.Abs(dx) + System.Math.Abs(dy) > Tiny) moving = true;
            }

            var nowContacts = new HashSet<(Collider2D, Collider2D)>();
            var nowTriggers = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra is null && rb is null) || (!(ra is null) && ReferenceEquals(ra, rb)) || !Touching(a, b)) continue;
                    if (a.isTrigger || b.isTrigger) nowTriggers.Add((a, b));
                    else if ((!(ra is null) && !ra.isKinematic) || (!(rb is null) && !rb.isKinematic)) nowContacts.Add((a, b));
                }
            Notify(contacts, nowContacts, "OnCollisionEnter2D", "OnCollisionExit2D", true);
            Notify(triggers, nowTriggers, "OnTriggerEnter2D", "OnTriggerExit2D", false);
            contacts = nowContacts;
            triggers = nowTriggers;
        }

        static void Notify(HashSet<(Collider2D, Collider2D)> before, HashSet<(Collider2D, Collider2D)> now, string enter, string exit, bool collision)
        {
            foreach (var p in now.Where(p => !before.Contains(p)).ToList()) Send(p, enter, collision);
            foreach (var p in before.Where(p => !now.Contains(p)).ToList()) Send(p, exit, collision);
        }

        static void Send((Collider2D a, Collider2D b) pair, string message, bool collision)
        {
            Deliver(pair.a, pair.b, message, collision);
            Deliver(pair.b, pair.a, message, collision);
        }

        static void Deliver(Collider2D self, Collider2D other, string message, bool collision)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            object arg = collision ? new Collision2D { collider = other } : (object)other;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (!(body is null) && !ReferenceEquals(body.gameObject, self.gameObject)) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                    if (Engine.Has(m, message)) Engine.Call(m, message, arg);
        }

        internal static void Reset()
        {
            contacts.Clear();
            triggers.Clear();
            moving = false;
        }
    }
}
