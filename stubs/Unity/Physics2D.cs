// Stand-in for UnityEngine.Physics2D (Unity engine): moves the rigidbodies each frame and sends OnTriggerEnter2D/OnTriggerExit2D as collider boxes start or stop overlapping.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity => new Vector2(0, -9.81f);

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The layer collision matrix is a project setting: EngineHost.Reset leaves it.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (System.Math.Min(layer1, layer2), System.Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((System.Math.Min(layer1, layer2), System.Math.Max(layer1, layer2)));

        internal static void Simulate(float dt)
        {
            var all = Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
            foreach (Rigidbody2D rb in Object.FindObjectsOfType(typeof(Rigidbody2D))) rb.Simulate(dt);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Rigidbody2D bodyA = a.Body, bodyB = b.Body;
                    if (bodyA == null && bodyB == null || bodyA == bodyB) continue;
                    if (Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var entered = now.Where(p => !touching.Contains(p)).ToList();
            var exited = touching.Where(p => !now.Contains(p)).ToList();
            touching = now;
            foreach (var (a, b) in exited) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
            foreach (var (a, b) in entered)
            {
                if (a.isActiveAndEnabled && b.isActiveAndEnabled) Send(a, "OnTriggerEnter2D", b);
                if (a.isActiveAndEnabled && b.isActiveAndEnabled) Send(b, "OnTriggerEnter2D", a);
            }
        }

        static void Send(Collider2D self, string message, Collider2D other)
        {
            if (!self) return;
            EngineHost.SendToObject(self.gameObject, message, other);
            var rb = self.Body;
            if (rb != null && rb.gameObject != self.gameObject) EngineHost.SendToObject(rb.gameObject, message, other);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center, ea = a.Extents, eb = b.Extents;
            return Mathf.Abs(ca.x - cb.x) <= ea.x + eb.x && Mathf.Abs(ca.y - cb.y) <= ea.y + eb.y;
        }

        internal static void Clear() => touching.Clear();
    }
}
