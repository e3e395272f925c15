// Stand-in for Unity's 2D physics (Rigidbody2D, the 2D colliders, LayerMask, Physics2D queries
// and trigger messages), only as far as the game's scripts use it. Gravity pulls dynamic bodies
// (gravityScale 1 by default, as in Unity); a dynamic body's solid colliders stop on the solid
// colliders that are not on a dynamic body (a floor), on their bounding boxes. Shapes are
// axis-aligned (rotation ignored), capsules are treated as boxes.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4
    }

    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        private int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }

    public class Rigidbody2D : Component
    {
        private RigidbodyType2D type = RigidbodyType2D.Dynamic;
        private Vector2 force;          // Force-mode forces accumulated until the next step
        private Vector2? pendingMove;   // MovePosition target, applied at the next step

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; force = Vector2.zero; pendingMove = null; } }
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void MovePosition(Vector2 position) { if (type != RigidbodyType2D.Static) pendingMove = position; }

        internal void Step(float dt)
        {
            if (type == RigidbodyType2D.Static) { force = Vector2.zero; pendingMove = null; return; }
            bool freezeX = type == RigidbodyType2D.Dynamic && (constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
            bool freezeY = type == RigidbodyType2D.Dynamic && (constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
            Vector2 v = velocity;
            if (type == RigidbodyType2D.Dynamic)
            {
                v += (force / mass + Physics2D.gravity * gravityScale) * dt;
                v *= 1f / (1f + drag * dt);
            }
            force = Vector2.zero;
            if (freezeX) v.x = 0f;
            if (freezeY) v.y = 0f;
            velocity = v;
            Vector2 p = position;
            Vector2 target = pendingMove ?? p + v * dt;
            pendingMove = null;
            if (freezeX) target.x = p.x;
            if (freezeY) target.y = p.y;
            position = target;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // World shape: centre, and either a circle radius (>= 0) or box half extents (radius < 0).
        internal virtual float WorldRadius(Vector2 absScale) => -1f;
        internal virtual Vector2 WorldHalf(Vector2 absScale) => Vector2.zero;

        internal Vector2 Centre(out Vector2 absScale)
        {
            Vector2 s = transform.lossyScale;
            absScale = new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
            Vector2 p = transform.position;
            return p + new Vector2(offset.x * s.x, offset.y * s.y);
        }

        /// <summary>
        /// Unity answers this from the contacts of the last physics step, while this stub tests
        /// overlap at the moment of the call, including trigger colliders.
        /// </summary>
        public bool IsTouchingLayers(int layerMask = -1)
        {
            return Physics2D.Usable(this) &&
                Physics2D.InMask(layerMask).Any(other => !Physics2D.SameBody(this, other) && Physics2D.Overlaps(this, other));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float WorldRadius(Vector2 s) => radius * Mathf.Max(s.x, s.y);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 WorldHalf(Vector2 s) => new Vector2(size.x * s.x, size.y * s.y) * 0.5f;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        internal override Vector2 WorldHalf(Vector2 s) => new Vector2(size.x * s.x, size.y * s.y) * 0.5f;
    }

    public static class Physics2D
    {
        private sealed class PairComparer : IEqualityComparer<(Collider2D a, Collider2D b)>
        {
            public bool Equals((Collider2D a, Collider2D b) x, (Collider2D a, Collider2D b) y) =>
                (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            public int GetHashCode((Collider2D a, Collider2D b) p) =>
                RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
        }

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        private static HashSet<(Collider2D a, Collider2D b)> contacts = new HashSet<(Collider2D a, Collider2D b)>(new PairComparer());

        /// <summary>
        /// The default mask here is -1, every layer, whereas Unity's default, DefaultRaycastLayers,
        /// leaves out the Ignore Raycast layer; trigger colliders are returned, as with Unity's
        /// default queriesHitTriggers.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return InMask(layerMask).Where(c => CircleHits(point, radius, c)).ToArray();
        }

        // Called by the engine once per fixed step, after the FixedUpdate pass.
        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.Live<Rigidbody2D>().ToList()) rb.Step(dt);

            var live = Engine.Live<Collider2D>().Where(Usable).ToList();
            var solid = live.Where(c => !c.isTrigger).ToLookup(c => Body(c) is Rigidbody2D rb && rb.bodyType == RigidbodyType2D.Dynamic);
            foreach (Collider2D moving in solid[true])
                foreach (Collider2D floor in solid[false])
                    if (Overlaps(moving, floor)) Separate(moving, floor);

            var now = new HashSet<(Collider2D a, Collider2D b)>(new PairComparer());
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Unlike Unity, a trigger pair here needs no Rigidbody2D on either side, so
                    // two colliders with no body still raise trigger messages.
                    if ((a.isTrigger || b.isTrigger) && !SameBody(a, b) && Overlaps(a, b)) now.Add((a, b));
                }
            var gone = contacts.Where(p => !now.Contains(p)).ToList();
            var added = now.Where(p => !contacts.Contains(p)).ToList();
            contacts = now;
            // Only enter and exit messages are sent: this stub never sends OnTriggerStay2D, and
            // solid contacts never send any OnCollision2D message, though Unity sends both.
            foreach (var (a, b) in gone)
            {
                if (a != null && a.gameObject.activeInHierarchy) Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                if (b != null && b.gameObject.activeInHierarchy) Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in added)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        internal static void Reset() => contacts.Clear();

        internal static bool Usable(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>The usable colliders whose layer is in the mask.</summary>
        internal static List<Collider2D> InMask(int layerMask) =>
            Engine.Live<Collider2D>().Where(c => Usable(c) && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        // Colliders attached to the same body (nearest Rigidbody2D up the hierarchy, else the
        // same GameObject) never touch each other, as in Unity.
        internal static bool SameBody(Collider2D a, Collider2D b) => ReferenceEquals(Body(a), Body(b));

        private static object Body(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                var rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return c.gameObject;
        }

        private static bool CircleHits(Vector2 point, float radius, Collider2D c)
        {
            Vector2 centre = c.Centre(out Vector2 s);
            float r = c.WorldRadius(s);
            if (r >= 0f) return (centre - point).sqrMagnitude <= (r + radius) * (r + radius);
            Vector2 h = c.WorldHalf(s);
            float dx = point.x - Mathf.Clamp(point.x, centre.x - h.x, centre.x + h.x);
            float dy = point.y - Mathf.Clamp(point.y, centre.y - h.y, centre.y + h.y);
            return dx * dx + dy * dy <= radius * radius;
        }

        /// <summary>Puts the moving collider's body back on the floor's surface, along the axis of
        /// least overlap, and drops its velocity into the floor.</summary>
        private static void Separate(Collider2D moving, Collider2D floor)
        {
            var rb = (Rigidbody2D)Body(moving);
            Vector2 a = moving.Centre(out Vector2 sa), b = floor.Centre(out Vector2 sb);
            Vector2 depth = Bounds(moving, sa) + Bounds(floor, sb) - new Vector2(Mathf.Abs(a.x - b.x), Mathf.Abs(a.y - b.y));
            Vector2 away = new Vector2(a.x < b.x ? -1f : 1f, a.y < b.y ? -1f : 1f), v = rb.velocity;
            if (depth.x < depth.y)
            {
                rb.position += new Vector2(away.x * depth.x, 0f);
                if (v.x * away.x < 0f) v.x = 0f;
            }
            else
            {
                rb.position += new Vector2(0f, away.y * depth.y);
                if (v.y * away.y < 0f) v.y = 0f;
            }
            rb.velocity = v;
        }

        private static Vector2 Bounds(Collider2D c, Vector2 absScale)
        {
            float r = c.WorldRadius(absScale);
            return r >= 0f ? new Vector2(r, r) : c.WorldHalf(absScale);
        }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Centre(out Vector2 sa), cb = b.Centre(out Vector2 sb);
            float ra = a.WorldRadius(sa), rb = b.WorldRadius(sb);
            if (ra >= 0f) return CircleHits(ca, ra, b);
            if (rb >= 0f) return CircleHits(cb, rb, a);
            Vector2 ha = a.WorldHalf(sa), hb = b.WorldHalf(sb);
            return Mathf.Abs(ca.x - cb.x) <= ha.x + hb.x && Mathf.Abs(ca.y - cb.y) <= ha.y + hb.y;
        }
    }
}
