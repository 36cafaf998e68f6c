// Stand-in for the Unity engine (not Unity's code): plain 2D physics with boxes only.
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

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
            => velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass;
    }

    public class Collider2D : Component
    {
        public bool isTrigger { get; set; }
    }

    /// <summary>A box is position + offset ± |scale| * size / 2.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }

        internal Vector2 Center => (Vector2)transform.position + offset;
        internal Vector2 Half => new Vector2(Math.Abs(transform.localScale.x) * size.x / 2, Math.Abs(transform.localScale.y) * size.y / 2);
    }

    public struct RaycastHit2D
    {
        /// <summary>
        /// A hit here carries only the collider; Unity's RaycastHit2D also reports point, normal,
        /// distance and fraction.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is a fixed field here; in Unity, Physics2D.gravity is a property that can be
        /// set.
        /// </summary>
        public static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        /// <summary>
        /// Pairs can only be added here; Unity's IgnoreCollision takes a third argument that can
        /// turn the ignoring off again.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        static List<BoxCollider2D> boxes, moving;
        static List<Rigidbody2D> bodies;
        static readonly Dictionary<int, List<BoxCollider2D>> columns = new Dictionary<int, List<BoxCollider2D>>();
        static int listedAt = -1;

        /// <summary>The boxes and bodies of live objects, listed again when objects change: the boxes of
        /// bodies apart, the others also filed under the unit columns that they span.</summary>
        static List<BoxCollider2D> Boxes()
        {
            if (listedAt != Engine.changes)
            {
                boxes = Engine.objects.Where(Engine.Live).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
                moving = boxes.Where(b => b.GetComponent<Rigidbody2D>() != null).ToList();
                bodies = Engine.objects.Where(Engine.Live).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
                columns.Clear();
                foreach (BoxCollider2D box in boxes.Except(moving))
                {
                    for (int x = Column(box.Center.x - box.Half.x); x <= Column(box.Center.x + box.Half.x); x++)
                    {
                        (columns.TryGetValue(x, out List<BoxCollider2D> column) ? column : columns[x] = new List<BoxCollider2D>()).Add(box);
                    }
                }
                listedAt = Engine.changes;
            }
            return boxes;
        }

        static int Column(float x) => (int)MathF.Floor(x);

        /// <summary>The boxes that may reach into the span from left to right.</summary>
        static IEnumerable<BoxCollider2D> Near(float left, float right)
        {
            Boxes();
            return right - left > 1000 ? boxes : Enumerable.Range(Column(left), Column(right) - Column(left) + 1)
                .SelectMany(x => columns.TryGetValue(x, out List<BoxCollider2D> column) ? column : Enumerable.Empty<BoxCollider2D>()).Distinct().Concat(moving);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
            => Math.Abs(a.Center.x - b.Center.x) < a.Half.x + b.Half.x && Math.Abs(a.Center.y - b.Center.y) < a.Half.y + b.Half.y;

        /// <summary>Moves the bodies, pushes them out of static boxes and sends OnTriggerEnter2D.</summary>
        internal static void Step()
        {
            List<BoxCollider2D> boxes = Boxes();
            foreach (Rigidbody2D body in bodies.ToList())
            {
                body.velocity += gravity * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (BoxCollider2D box in body.gameObject.components.OfType<BoxCollider2D>().Where(b => !b.isTrigger))
                {
                    // Solid boxes are pushed only out of boxes whose object has no Rigidbody2D, so
                    // two bodies pass through each other here, while Unity would separate them.
                    foreach (BoxCollider2D wall in Near(box.Center.x - box.Half.x, box.Center.x + box.Half.x).Where(w => !w.isTrigger && Overlap(box, w)
                        && w.GetComponent<Rigidbody2D>() == null && !ignored.Contains((box, w))))
                    {
                        PushOut(body, box, wall);
                    }
                }
            }

            // Only OnTriggerEnter2D is sent, on the step a pair starts to overlap; Unity also
            // sends OnTriggerStay2D, OnTriggerExit2D and OnCollision messages for solid contacts.
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (BoxCollider2D a in boxes.Where(b => b.isTrigger))
            {
                foreach (BoxCollider2D b in Near(a.Center.x - a.Half.x, a.Center.x + a.Half.x).Where(b => b.gameObject != a.gameObject && Overlap(a, b)
                    && !now.Contains((b, a)) && !ignored.Contains((a, b)) && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)))
                {
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Engine.Message(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Message(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
            touching = now;
        }

        /// <summary>Along the axis of least overlap; a body pushed up rests and loses all its velocity.</summary>
        static void PushOut(Rigidbody2D body, BoxCollider2D box, BoxCollider2D wall)
        {
            Vector2 apart = box.Center - wall.Center, reach = box.Half + wall.Half;
            float x = reach.x - Math.Abs(apart.x), y = reach.y - Math.Abs(apart.y);
            if (x <= 0 || y <= 0)
            {
                return;
            }
            if (x < y)
            {
                body.transform.position += new Vector3(apart.x < 0 ? -x : x, 0);
                body.velocity = new Vector2(0, body.velocity.y);
            }
            else
            {
                body.transform.position += new Vector3(0, apart.y < 0 ? -y : y);
                body.velocity = apart.y < 0 ? new Vector2(body.velocity.x, 0) : Vector2.zero;
            }
        }

        /// <summary>The nearest box on the ray within distance; a box that holds the origin is hit at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hit = new RaycastHit2D();
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider2D box in Near(origin.x - distance, origin.x + distance).Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                Vector2 center = box.Center, half = box.Half;
                if (Math.Abs(center.x - origin.x) > half.x + distance || Math.Abs(center.y - origin.y) > half.y + distance)
                {
                    continue;
                }
                float enter = 0, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 2; axis++)
                {
                    float from = axis == 0 ? origin.x : origin.y, way = axis == 0 ? direction.x : direction.y;
                    float low = (axis == 0 ? center.x - half.x : center.y - half.y) - from;
                    float high = (axis == 0 ? center.x + half.x : center.y + half.y) - from;
                    if (way == 0)
                    {
                        exit = low > 0 || high < 0 ? -1 : exit;
                    }
                    else
                    {
                        enter = Math.Max(enter, Math.Min(low / way, high / way));
                        exit = Math.Min(exit, Math.Max(low / way, high / way));
                    }
                }
                if (enter <= exit && enter <= distance && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
            => Near(point.x - radius, point.x + radius).FirstOrDefault(b => (layerMask & (1 << b.gameObject.layer)) != 0
                && Vector2.Distance(point, new Vector2(Math.Clamp(point.x, b.Center.x - b.Half.x, b.Center.x + b.Half.x),
                    Math.Clamp(point.y, b.Center.y - b.Half.y, b.Center.y + b.Half.y))) <= radius);
    }
}
