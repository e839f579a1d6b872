// Stand-in for Unity's physics: box colliders, raycasts and trigger messages. A box turned with its
// transform is tested as the axis-aligned bounds of its rotated corners. Written from src/'s calls;
// not Unity (no rigidbodies).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);
        internal bool Live => enabled && !destroyed && gameObject.Live;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 scale = transform.lossyScale;
            Quaternion r = transform.rotation;
            Vector3 c = transform.position + r * Vector3.Scale(scale, center);
            Vector3 h = Vector3.Scale(scale, size) / 2;
            // The bounds of the rotated corners: each rotated half axis reaches its absolute
            // length along every world axis.
            h = Abs(r * new Vector3(h.x, 0, 0)) + Abs(r * new Vector3(0, h.y, 0)) + Abs(r * new Vector3(0, 0, h.z));
            return (c - h, c + h);
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Unity's Physics.Raycast also has overloads that default the distance and the layer mask;
        /// this stub gives only the two that take both.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Engine.SceneComponents().OfType<Collider>())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (min, max) = c.Bounds();
                if (Inside(origin, min, max)) continue;
                float near = 0, far = float.MaxValue;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Get(origin, i), v = Get(d, i), lo = Get(min, i), hi = Get(max, i);
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || axis < 0 || near > maxDistance || near >= best) continue;
                best = near;
                Vector3 normal = Vector3.zero;
                if (axis == 0) normal.x = -Math.Sign(d.x);
                else if (axis == 1) normal.y = -Math.Sign(d.y);
                else normal.z = -Math.Sign(d.z);
                hitInfo = new RaycastHit { point = origin + d * near, normal = normal, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        static float Get(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y &&
            a.min.z < b.max.z && a.max.z > b.min.z;

        // Each frame: Enter on the first frame two colliders overlap (one a trigger, the other not:
        // like Unity's static trigger zones, two triggers don't meet), Stay on each
        // frame they do, Exit when they part; each sent to the behaviours of one object with the other.
        internal static void Triggers(ref HashSet<(Collider, Collider)> touching)
        {
            // Unity raises trigger messages only when at least one collider of the pair has a
            // Rigidbody; this stub has no rigidbodies and pairs any live trigger with any live
            // non-trigger collider on another object.
            List<Collider> live = Engine.SceneComponents().OfType<Collider>().Where(c => c.Live).ToList();
            var bounds = live.ToDictionary(c => c, c => c.Bounds());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].isTrigger != live[j].isTrigger && live[i].gameObject != live[j].gameObject &&
                        Overlap(bounds[live[i]], bounds[live[j]]))
                        now.Add((live[i], live[j]));
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter");
                Tell(pair, "OnTriggerStay");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList())
                Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider a, Collider b) pair, string message)
        {
            foreach (Behaviour x in pair.a.gameObject.components.OfType<Behaviour>().ToList())
                if (x.Live && pair.b.Live) x.Send(message, pair.b);
            foreach (Behaviour x in pair.b.gameObject.components.OfType<Behaviour>().ToList())
                if (x.Live && pair.a.Live) x.Send(message, pair.a);
        }
    }
}
