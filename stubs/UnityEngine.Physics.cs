// Stand-in for the Unity engine's physics, which is not on these machines: plain box colliders,
// trigger events, Rigidbody.SweepTest and Physics.Raycast, with only what the scripts in src/ call.
// Touching is no overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }

        internal Vector3 min => transform.position - ((BoxCollider) this).size * 0.5f;

        internal Vector3 max => transform.position + ((BoxCollider) this).size * 0.5f;
    }

    /// <summary>A box of this size around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// True where the body's collider, moved that far that way, would come to overlap a solid
        /// collider that it does not overlap already, other than its own and its children's.
        /// </summary>
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var body = collider;
            var move = direction * maxDistance;
            var back = new Vector3(Math.Min(move.x, 0), Math.Min(move.y, 0), Math.Min(move.z, 0));
            foreach (var other in Physics.Solid())
            {
                if (!Physics.Within(other.transform, transform) && !Physics.Overlap(body.min, body.max, other)
                    && Physics.Overlap(body.min + back, body.max + move - back, other))
                {
                    hitInfo = new RaycastHit { point = other.transform.position };
                    return true;
                }
            }
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public static class Physics
    {
        const float Margin = 1e-4f;

        /// <summary>The pairs of colliders that overlapped in the last frame.</summary>
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>True where the ray meets a solid collider that does not hold its origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var unit = direction * (1 / Vector3.Distance(direction, default(Vector3)));
            foreach (var other in Solid().Where(c => !Overlap(origin, origin, c)))
            {
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3; axis++)
                {
                    float start = origin[axis], low = other.min[axis], high = other.max[axis];
                    if (Math.Abs(unit[axis]) < Margin)
                    {
                        far = start > low + Margin && start < high - Margin ? far : -1;
                        continue;
                    }
                    float enter = (low - start) / unit[axis], leave = (high - start) / unit[axis];
                    near = Math.Max(near, Math.Min(enter, leave));
                    far = Math.Min(far, Math.Max(enter, leave));
                }
                if (near < far)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Sends OnTriggerEnter or OnTriggerExit where a pair with a trigger starts or stops overlapping.</summary>
        internal static void Step()
        {
            var colliders = All().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Overlap(colliders[i].min, colliders[i].max, colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Tell(a, b, "OnTriggerEnter");
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                Tell(a, b, "OnTriggerExit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell(Collider a, Collider b, string message)
        {
            if ((a.isTrigger || b.isTrigger) && a != null && b != null)
            {
                a.gameObject.Deliver(message, b);
                b.gameObject.Deliver(message, a);
            }
        }

        internal static IEnumerable<Collider> Solid()
        {
            return All().Where(c => !c.isTrigger);
        }

        static IEnumerable<Collider> All()
        {
            return Engine.objects.SelectMany(o => o.components.OfType<Collider>());
        }

        internal static bool Overlap(Vector3 min, Vector3 max, Collider other)
        {
            var otherMin = other.min;
            var otherMax = other.max;
            return min.x < otherMax.x - Margin && otherMin.x < max.x - Margin && min.y < otherMax.y - Margin
                && otherMin.y < max.y - Margin && min.z < otherMax.z - Margin && otherMin.z < max.z - Margin;
        }

        /// <summary>True where transform is ancestor itself or stands below it.</summary>
        internal static bool Within(Transform transform, Transform ancestor)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t == ancestor)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
