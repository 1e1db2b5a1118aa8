// Stand-in for Unity's 2D physics (namespace UnityEngine): box and circle colliders, the point
// raycast the game uses to find what lies under a tap, trigger enter/exit messages each fixed step,
// and the OnMouseUp message of a press over a collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal Vector2 Center { get { return transform.position; } }
        internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
        internal virtual float Radius { get { return -1; } }
        public bool OverlapPoint(Vector2 p)
        {
            Vector2 c = Center;
            if (Radius >= 0) return Vector2.Distance(c, p) <= Radius;
            Vector2 h = HalfSize;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
        }
        internal bool Overlaps(Collider2D o)
        {
            Vector2 a = Center, b = o.Center;
            if (Radius >= 0 && o.Radius >= 0) return Vector2.Distance(a, b) <= Radius + o.Radius;
            if (Radius >= 0) return o.CircleTouches(a, Radius);
            if (o.Radius >= 0) return CircleTouches(b, o.Radius);
            Vector2 ha = HalfSize, hb = o.HalfSize;
            return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y;
        }
        bool CircleTouches(Vector2 p, float r)
        {
            Vector2 c = Center, h = HalfSize;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0);
            return dx * dx + dy * dy <= r * r;
        }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box never turns with the transform's rotation, unlike Unity's, whose box rotates
        /// with its object.
        /// </summary>
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y)) / 2; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Collider2D pressed;

        internal static void Reset() { touching.Clear(); pressed = null; }

        static IEnumerable<Collider2D> Live()
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live);
        }

        static Collider2D Under(Vector2 point, int layerMask)
        {
            return Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
                         .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, ~(1 << 2)); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are ignored: the hit is whichever collider contains the
            // origin point, lowest z first, while Unity casts along the direction up to the
            // distance.
            return new RaycastHit2D { collider = Under(origin, layerMask), point = origin };
        }

        /// <summary>One fixed step: trigger enter and exit messages to every script of both objects.</summary>
        internal static void Step()
        {
            List<Collider2D> live = Live().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any two live colliders on different objects count as touching, with neither the
            // isTrigger flag nor a Rigidbody2D that Unity requires, and no OnTriggerStay2D is ever
            // sent.
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
                        now.Add(live[i].id < live[j].id ? (live[i], live[j]) : (live[j], live[i]));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Notify(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (!pair.Item1.destroyed && !pair.Item2.destroyed) Notify(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            Tell(pair.a, pair.b, message);
            Tell(pair.b, pair.a, message);
        }

        static void Tell(Collider2D self, Collider2D other, string message)
        {
            // Disabled scripts are skipped, for OnMouseUp as well as trigger messages, whereas
            // Unity sends trigger messages to disabled scripts too.
            foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.enabled && !mb.destroyed && self.gameObject.activeInHierarchy) Engine.Send(mb, message, other);
        }

        /// <summary>A press over a collider (front-most) gets OnMouseUp on release.</summary>
        internal static void MouseEvents()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            if (Input.GetMouseButtonDown(0))
            {
                pressed = Under(cam.ScreenToWorldPoint(Input.mousePosition), ~(1 << 2));
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                Collider2D c = pressed;
                pressed = null;
                if (c.Live) Tell(c, null, "OnMouseUp");
            }
        }
    }
}
