// Plain stand-in for the Unity engine (headless): 2D physics reduced to what the game queries.
// Shapes are boxes and circles (a rotated box counts by its bounding box). Each fixed step (1/60 s of scaled
// time): gravity on Dynamic bodies, velocity moves Dynamic and Kinematic bodies, Dynamic bodies are pushed out
// of solid colliders that have no Dynamic body (bounding-box push-out, the velocity into the surface zeroed,
// or reversed by a bouncy PhysicsMaterial2D).
// Messages: a trigger collider and any other collider overlapping, at least one of them on a non-Static body,
// get OnTriggerEnter2D once, OnTriggerStay2D while they overlap, OnTriggerExit2D after; two solid colliders
// touching, one of them on a Dynamic body, get OnCollisionEnter2D/Stay2D/Exit2D. Messages go to the collider's
// object and to its body's object if that is another one; disabled scripts get them too, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
    }

    public abstract partial class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal abstract void World(out Vector2 min, out Vector2 max);
        internal virtual bool Circle(out Vector2 c, out float r) { c = default; r = 0; return false; }
        internal bool Live => !destroyed && enabled && gameObject.inScene && gameObject.activeInHierarchy;
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void World(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue); max = -min;
            for (int i = 0; i < 4; i++)
            {
                Vector2 p = transform.TransformPoint(offset + new Vector2(size.x * ((i & 1) - 0.5f), size.y * ((i >> 1) - 0.5f)));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Circle(out Vector2 c, out float r)
        {
            c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return true;
        }
        internal override void World(out Vector2 min, out Vector2 max) { Circle(out var c, out float r); min = c - new Vector2(r, r); max = c + new Vector2(r, r); }
    }

    public partial class AreaEffector2D : Behaviour
    {
        public float forceMagnitude, forceAngle;
        public bool useGlobalAngle;
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public partial class Collision2D
    {
        /// <summary>
        /// Only the other collider is filled in. Unity's Collision2D also carries the contact
        /// points, the relative velocity and the bodies.
        /// </summary>
        public Collider2D collider;
        public GameObject gameObject => collider?.gameObject;
    }

    public static partial class Physics2D
    {
        public const int AllLayers = -1, DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear() => pairs = new Dictionary<(Collider2D, Collider2D), bool>();
        static IEnumerable<Collider2D> Colliders(int mask) => Engine.comps.OfType<Collider2D>().Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0).ToList();

        // Distance from a point to the shape (negative or 0 inside).
        internal static float Distance(Collider2D c, Vector2 p)
        {
            if (c.Circle(out var cc, out float r)) return Vector2.Distance(cc, p) - r;
            c.World(out var a, out var b);
            float dx = Math.Max(Math.Max(a.x - p.x, p.x - b.x), 0), dy = Math.Max(Math.Max(a.y - p.y, p.y - b.y), 0);
            if (dx == 0 && dy == 0) return -Math.Min(Math.Min(p.x - a.x, b.x - p.x), Math.Min(p.y - a.y, b.y - p.y));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        static bool Overlap(Collider2D x, Collider2D y, float margin)
        {
            bool cx = x.Circle(out var c1, out float r1), cy = y.Circle(out var c2, out float r2);
            if (cx && cy) return Vector2.Distance(c1, c2) < r1 + r2 + margin;
            if (cx) return Distance(y, c1) < r1 + margin;
            if (cy) return Distance(x, c2) < r2 + margin;
            x.World(out var a, out var b); y.World(out var p, out var q);
            return a.x < q.x + margin && p.x < b.x + margin && a.y < q.y + margin && p.y < b.y + margin;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Colliders(layerMask))
            {
                if (!Cast(c, origin, d, out float t, out Vector2 n) || t > distance || t >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = t, point = origin + d * t, normal = n };
            }
            if (best.collider == null) best.distance = 0;
            return best;
        }

        static bool Cast(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 n)
        {
            t = 0; n = -d;
            if (Distance(c, o) <= 0) return true;
            if (c.Circle(out var cc, out float r))
            {
                Vector2 m = o - cc;
                float b = Vector2.Dot(m, d), k = m.sqrMagnitude - r * r, disc = b * b - k;
                if (disc < 0) return false;
                t = -b - (float)Math.Sqrt(disc);
                n = (o + d * t - cc).normalized;
                return t >= 0;
            }
            c.World(out var a, out var bb);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = a[i], hi = bb[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                Vector2 axis = i == 0 ? Vector2.right : Vector2.up;
                Vector2 nn = di > 0 ? -axis : axis;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; n = nn; }
                tmax = Math.Min(tmax, t2);
            }
            t = tmin;
            return tmin <= tmax && tmin >= 0;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            float len = Vector2.Distance(start, end);
            return len == 0 ? new RaycastHit2D { collider = OverlapPoint(start, layerMask), point = start } : Raycast(start, end - start, len, layerMask);
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => Colliders(layerMask).FirstOrDefault(c => Distance(c, point) <= 0);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => Colliders(layerMask).Where(c => Distance(c, point) < radius).ToArray();
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Vector2 lo = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)), hi = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            Vector2 c = (lo + hi) / 2, e = (hi - lo) / 2;
            return Colliders(layerMask).Where(col =>
            {
                if (col.Circle(out var cc, out float r)) { float dx = Math.Max(Math.Abs(cc.x - c.x) - e.x, 0), dy = Math.Max(Math.Abs(cc.y - c.y) - e.y, 0); return dx * dx + dy * dy < r * r; }
                col.World(out var a, out var b);
                return a.x <= hi.x && lo.x <= b.x && a.y <= hi.y && lo.y <= b.y;
            }).ToArray();
        }

        // One fixed step: bodies, push-out, then the trigger and collision messages.
        internal static void Step(float dt)
        {
            var bodies = Engine.comps.OfType<Rigidbody2D>().Where(b => !b.destroyed && b.simulated && b.gameObject.activeInHierarchy).ToList();
            // Colliders whose body has simulated switched off still take part here: they are
            // pushed out, and they get trigger and collision messages. The queries above also
            // still find them. In Unity, switching simulated off takes the body's colliders out of
            // the simulation.
            var all = Colliders(AllLayers).ToList();
            int n = all.Count;
            var body = new Rigidbody2D[n];
            var dyn = new bool[n];
            for (int k = 0; k < n; k++) { body[k] = all[k].attachedRigidbody; dyn[k] = body[k] != null && body[k].bodyType == RigidbodyType2D.Dynamic; }
            foreach (var b in bodies) if (b.bodyType == RigidbodyType2D.Dynamic) b.velocity += gravity * b.gravityScale * dt;
            foreach (var e in Engine.comps.OfType<AreaEffector2D>().Where(e => !e.destroyed && e.isActiveAndEnabled).ToList())
            {
                float ang = (e.forceAngle + (e.useGlobalAngle ? 0 : e.transform.eulerAngles.z)) * Mathf.Deg2Rad;
                Vector2 f = new Vector2(Mathf.Cos(ang), Mathf.Sin(ang)) * e.forceMagnitude;
                var pushed = new HashSet<Rigidbody2D>();
                // Every trigger collider on the effector's object counts as its area, with no
                // usedByEffector check. Unity applies the effector only through colliders marked
                // usedByEffector.
                foreach (var area in all.Where(c => c.gameObject == e.gameObject && c.isTrigger))
                    for (int k = 0; k < n; k++)
                        if (dyn[k] && Overlap(area, all[k], 0) && pushed.Add(body[k])) body[k].velocity += f / Math.Max(body[k].mass, 1e-4f) * dt;
            }
            foreach (var b in bodies) if (b.bodyType != RigidbodyType2D.Static) b.transform.position += (Vector3)(b.velocity * dt);

            var lo = new Vector2[n];
            var hi = new Vector2[n];
            for (int k = 0; k < n; k++) all[k].World(out lo[k], out hi[k]);
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < n; i++)
            {
                if (!dyn[i] || all[i].isTrigger) continue;
                Rigidbody2D b = body[i];
                for (int j = 0; j < n; j++)
                {
                    if (dyn[j] || all[j].isTrigger) continue;
                    float ox = Math.Min(hi[i].x, hi[j].x) - Math.Max(lo[i].x, lo[j].x), oy = Math.Min(hi[i].y, hi[j].y) - Math.Max(lo[i].y, lo[j].y);
                    if (ox <= 0 || oy <= 0) continue;
                    Vector2 push = ox < oy ? new Vector2(lo[i].x + hi[i].x < lo[j].x + hi[j].x ? -ox : ox, 0) : new Vector2(0, lo[i].y + hi[i].y < lo[j].y + hi[j].y ? -oy : oy);
                    b.transform.position += (Vector3)push;
                    for (int k = 0; k < n; k++) if ((object)body[k] == b) { lo[k] += push; hi[k] += push; }
                    Vector2 v = b.velocity;
                    if (push.x * v.x < 0) v.x = Rebound(all[i], all[j], v.x);
                    if (push.y * v.y < 0) v.y = Rebound(all[i], all[j], v.y);
                    b.velocity = v;
                    touching.Add(Key(all[i], all[j]));
                }
            }

            // Sweep along x over the bounding boxes; exact shape tests only for close pairs.
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var order = Enumerable.Range(0, n).OrderBy(k => lo[k].x).ToArray();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (lo[j].x > hi[i].x + 0.01f) break;
                    if (lo[i].y > hi[j].y + 0.01f || lo[j].y > hi[i].y + 0.01f) continue;
                    Collider2D x = all[i], y = all[j];
                    Rigidbody2D rx = body[i], ry = body[j];
                    if ((object)x.gameObject == y.gameObject || (object)rx == ry && (object)rx != null) continue;
                    if (x.isTrigger || y.isTrigger)
                    {
                        if ((rx != null && rx.bodyType != RigidbodyType2D.Static || ry != null && ry.bodyType != RigidbodyType2D.Static) && Overlap(x, y, 0)) now[Key(x, y)] = true;
                    }
                    else if ((dyn[i] || dyn[j]) && (touching.Contains(Key(x, y)) || Overlap(x, y, 0.01f))) now[Key(x, y)] = false;
                }
            }
            var before = pairs;
            pairs = now;
            foreach (var kv in now) Notify(kv.Key, kv.Value, before.ContainsKey(kv.Key) ? "Stay2D" : "Enter2D");
            foreach (var kv in before) if (!now.ContainsKey(kv.Key)) Notify(kv.Key, kv.Value, "Exit2D");
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Notify((Collider2D a, Collider2D b) p, bool trigger, string phase)
        {
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Send(p.a, p.b, msg, trigger);
            Send(p.b, p.a, msg, trigger);
        }

        static void Send(Collider2D self, Collider2D other, string msg, bool trigger)
        {
            if (self.destroyed) return;
            object arg = trigger ? other : (object)new Collision2D { collider = other };
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.awoken && Engine.Has(mb, msg)) Engine.Send(mb, msg, arg);
        }
    }
}
