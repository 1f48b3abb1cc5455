// Stand-in for Unity's 3D colliders and trigger physics: each fixed step, a pair of enabled colliders
// on active objects whose world boxes overlap, one of them a trigger and one with a Rigidbody, gets
// OnTriggerEnter (then OnTriggerStay, OnTriggerExit when they part).
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// Colliders other than BoxCollider have zero-size bounds here, while Unity's bounds
        /// enclose each collider's real shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            // Rotation is not applied, so the box stays axis-aligned, while Unity's bounds enclose
            // the rotated box.
            get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z))); }
        }
    }

    /// <summary>
    /// No gravity or motion is simulated here, unlike Unity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    public static class Physics
    {
        internal static void Step()
        {
            var all = Engine.LiveColliders().ToList();
            var movers = all.Where(c => c.attachedRigidbody != null).ToList();
            var now = new System.Collections.Generic.HashSet<(Collider, Collider)>();
            foreach (var a in movers)
                foreach (var b in all)
                {
                    if (a == b || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (now.Contains(key) || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add(key);
                }
            var was = Engine.Touching;
            foreach (var p in now)
            {
                string msg = was.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.Send(p.Item1.gameObject, msg, p.Item2);
                Engine.Send(p.Item2.gameObject, msg, p.Item1);
            }
            foreach (var p in was.Where(p => !now.Contains(p)).ToList())
            {
                if (p.Item1) Engine.Send(p.Item1.gameObject, "OnTriggerExit", p.Item2);
                if (p.Item2) Engine.Send(p.Item2.gameObject, "OnTriggerExit", p.Item1);
            }
            was.Clear();
            was.UnionWith(now);
        }
    }
}
