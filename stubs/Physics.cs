// Stand-in for Unity's 2D physics, plainly: a Rigidbody2D falls by its gravity scale and moves by
// its velocity unless its constraints freeze that axis; the one collision response is that a
// body's own solid box falling onto the top of a solid box without a body stops there; boxes that begin to
// overlap send OnTriggerEnter2D when one of them is a trigger; OverlapCircle; layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
        FreezePosition = FreezePositionX | FreezePositionY, FreezeAll = FreezePosition | FreezeRotation
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public int value;

        /// <summary>The host names the project's own layers (its project settings).</summary>
        public static void Define(string name, int layer) { layers[name] = layer; }

        public static int NameToLayer(string name) { return layers.TryGetValue(name, out int l) ? l : -1; }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<long> overlaps = new HashSet<long>();

        static List<Collider2D> Colliders()
        {
            return Engine.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        static Transform Root(Transform t) { while (t.parent != null) t = t.parent; return t; }

        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody2D>()).ToList())
            {
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0) rb.velocity.y -= 9.81f * rb.gravityScale * dt;
                var v = rb.velocity;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                rb.transform.position = rb.transform.position + (Vector3)(v * dt);
                if (v.y < 0) Land(rb);
            }
            var all = Colliders();
            var now = new HashSet<long>();
            var entered = new List<Collider2D[]>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Any pair with a trigger is tested, with or without a Rigidbody2D. In Unity,
                    // a pair with no Rigidbody2D on either side never reports a trigger.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    // Pairs under the same root object are skipped even when they have different
                    // Rigidbody2Ds. Unity skips only colliders attached to the same Rigidbody2D.
                    if (Root(a.transform) == Root(b.transform) || !Overlap(a.bounds, b.bounds)) continue;
                    long key = Math.Min(a.id, b.id) * 100000000L + Math.Max(a.id, b.id);
                    now.Add(key);
                    if (!overlaps.Contains(key)) entered.Add(new[] { a, b });
                }
            overlaps.Clear();
            overlaps.UnionWith(now);
            foreach (var pair in entered)
            {
                Send(pair[0], pair[1]);
                Send(pair[1], pair[0]);
            }
        }

        static void Land(Rigidbody2D rb)
        {
            foreach (var own in rb.GetComponents<BoxCollider2D>().Where(c => c.enabled && !c.isTrigger))
                foreach (var ground in Colliders().Where(c => !c.isTrigger && c.attachedRigidbody == null && Root(c.transform) != Root(rb.transform)))
                {
                    Bounds a = own.bounds, b = ground.bounds;
                    if (a.max.x > b.min.x + 1e-3f && a.min.x < b.max.x - 1e-3f && a.min.y < b.max.y && a.max.y > b.max.y)
                    {
                        rb.transform.position = rb.transform.position + new Vector3(0, b.max.y - a.min.y, 0);
                        rb.velocity.y = 0;
                    }
                }
        }

        /// <summary>The message goes to the collider's object and to the object of its rigidbody.</summary>
        static void Send(Collider2D self, Collider2D other)
        {
            if (!self || !other || !self.enabled || !other.enabled || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            self.gameObject.SendMessage("OnTriggerEnter2D", other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage("OnTriggerEnter2D", other);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            // The first collider in scene order that is within reach is returned, while Unity
            // returns the one with the lowest z when several fall in the circle. The test here
            // uses each collider's axis-aligned bounds, not its shape as Unity does.
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x);
                float dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }
    }
}
