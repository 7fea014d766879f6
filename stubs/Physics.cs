// Stand-in for the Unity engine, not the engine: plain physics. Every collider is the axis-aligned box of its
// bounds around its transform's position; no rotation, no friction, mass 1.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.LayerNames, layerName);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct Bounds
    {
        internal Vector3 center;
        public Vector3 extents;

        internal Vector3 min => center - extents;
        internal Vector3 max => center + extents;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class PhysicMaterial : Object
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                bool continuous = mode == ForceMode.Force || mode == ForceMode.Acceleration;
                velocity += continuous ? force * Time.fixedDeltaTime : force;
            }
        }
    }

    public abstract class Collider : Component
    {
        public PhysicMaterial material;

        internal abstract Vector3 Offset { get; }
        internal abstract Vector3 Extents { get; }

        public Bounds bounds => new Bounds { center = transform.position + Offset, extents = Extents };

        public Vector3 ClosestPoint(Vector3 position) => Physics.Clamp(position, bounds.min, bounds.max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Offset => Vector3.zero;
        internal override Vector3 Extents => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Offset => Vector3.zero;
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Offset => center;
        internal override Vector3 Extents => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class SpringJoint : Component
    {
        public bool autoConfigureConnectedAnchor = true;
        public Vector3 connectedAnchor;
        public float spring = 10f;
        public float damper = 0.2f;
        public float minDistance;
        public float maxDistance;
        public float massScale = 1f;

        /// <summary>
        /// Stretched past maxDistance, the rope pulls by spring times stretch, less damper times the speed toward
        /// the anchor.
        /// </summary>
        internal void Pull(Rigidbody body)
        {
            // minDistance and massScale are not read here, so only stretch past maxDistance moves
            // the body; Unity's spring joint also applies force when the bodies come closer than
            // minDistance.
            Vector3 toAnchor = connectedAnchor - body.transform.position;
            float stretch = toAnchor.magnitude - maxDistance;
            if (stretch > 0)
            {
                Vector3 direction = toAnchor.normalized;
                float force = spring * stretch - damper * Vector3.Dot(body.velocity, direction);
                body.velocity += direction * force * Time.fixedDeltaTime;
            }
        }
    }

    public static class Physics
    {
        private static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>
        /// The nearest collider on the mask that the ray enters within maxDistance; colliders holding the origin are
        /// skipped.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            bool hit = false;
            foreach (Collider collider in Masked(layerMask))
            {
                Bounds box = collider.bounds;
                if (!Inside(origin, box.min, box.max) && Enter(origin, direction, box.min, box.max, out float distance)
                    && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = collider };
                }
            }
            return hit;
        }

        /// <summary>
        /// The colliders on the mask whose box comes within radius of the segment from point0 to point1.
        /// </summary>
        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask)
        {
            return Masked(layerMask).Where(collider =>
            {
                Bounds box = collider.bounds;
                // The distance from a box along a line is convex, so a ternary search finds its least value.
                float low = 0, high = 1;
                for (int i = 0; i < 40; i++)
                {
                    float a = low + (high - low) / 3, b = high - (high - low) / 3;
                    if (DistanceToBox(Vector3.Lerp(point0, point1, a), box) <= DistanceToBox(Vector3.Lerp(point0, point1, b), box))
                    {
                        high = b;
                    }
                    else
                    {
                        low = a;
                    }
                }
                return DistanceToBox(Vector3.Lerp(point0, point1, low), box) <= radius;
            }).ToArray();
        }

        /// <summary>
        /// One physics step: joints, gravity and velocity for each moving body, push-out from colliders without a
        /// body, then OnCollisionEnter for every pair that begins to touch during the step.
        /// </summary>
        internal static void Step()
        {
            Collider[] colliders = Engine.Live<Collider>();
            Collider[] fixedColliders = colliders.Where(c => c.GetComponent<Rigidbody>() == null).ToArray();
            Dictionary<Collider, Vector3> moves = new Dictionary<Collider, Vector3>();
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    continue;
                }
                foreach (SpringJoint joint in body.gameObject.components.OfType<SpringJoint>())
                {
                    joint.Pull(body);
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * Time.fixedDeltaTime;
                }
                Vector3 start = body.transform.position;
                body.transform.position = start + body.velocity * Time.fixedDeltaTime;
                Collider[] own = colliders.Where(c => c.gameObject == body.gameObject).ToArray();
                // Only colliders without a Rigidbody push a body out, so two moving bodies pass
                // through each other and can only report OnCollisionEnter; in Unity two
                // rigidbodies' colliders also push each other apart.
                foreach (Collider other in fixedColliders)
                {
                    foreach (Collider collider in own)
                    {
                        PushOut(body, collider, other);
                    }
                }
                foreach (Collider collider in own)
                {
                    moves[collider] = body.transform.position - start;
                }
            }

            // This step sends only OnCollisionEnter, with the other object as the Collision's sole
            // content; Unity also sends OnCollisionStay while a pair keeps touching and
            // OnCollisionExit when it parts.
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (moves.ContainsKey(a) || moves.ContainsKey(b)) && Touch(a, b, moves))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Send(a, b);
                            Send(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        private static IEnumerable<Collider> Masked(int layerMask) =>
            Engine.Live<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        // Touching during the step: the segment that a's center sweeps relative to b enters the box of both extents.
        private static bool Touch(Collider a, Collider b, Dictionary<Collider, Vector3> moves)
        {
            Bounds boxA = a.bounds, boxB = b.bounds;
            moves.TryGetValue(a, out Vector3 moveA);
            moves.TryGetValue(b, out Vector3 moveB);
            Vector3 relative = moveA - moveB;
            Vector3 start = boxA.center - relative - boxB.center;
            // A body pushed out of a collider rests on its face, which still counts as touching.
            Vector3 extents = boxA.extents + boxB.extents + new Vector3(1e-4f, 1e-4f, 1e-4f);
            if (Inside(start, -extents, extents))
            {
                return true;
            }
            return Enter(start, relative, -extents, extents, out float t) && t <= 1;
        }

        private static void Send(Collider to, Collider from)
        {
            Collision collision = new Collision { gameObject = from.gameObject };
            foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Call(behaviour, "OnCollisionEnter", collision);
            }
        }

        // Pushes the body out along the axis of least overlap and drops its velocity into that face.
        private static void PushOut(Rigidbody body, Collider collider, Collider other)
        {
            Bounds a = collider.bounds, b = other.bounds;
            float[] aMin = Axes(a.min), aMax = Axes(a.max), bMin = Axes(b.min), bMax = Axes(b.max);
            float[] push = new float[3];
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float up = bMax[i] - aMin[i], down = aMax[i] - bMin[i];
                if (up <= 1e-5f || down <= 1e-5f)
                {
                    return;
                }
                push[i] = up < down ? up : -down;
                if (axis < 0 || Math.Abs(push[i]) < Math.Abs(push[axis]))
                {
                    axis = i;
                }
            }
            float[] shift = new float[3];
            shift[axis] = push[axis];
            body.transform.position += new Vector3(shift[0], shift[1], shift[2]);
            float[] velocity = Axes(body.velocity);
            if (velocity[axis] * push[axis] < 0)
            {
                velocity[axis] = 0;
                body.velocity = new Vector3(velocity[0], velocity[1], velocity[2]);
            }
        }

        private static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

        internal static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

        private static float DistanceToBox(Vector3 p, Bounds box) => Vector3.Distance(p, Clamp(p, box.min, box.max));

        private static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        // Where a ray from origin along direction first enters the box, by the slab method.
        private static bool Enter(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float enter)
        {
            float[] o = Axes(origin), d = Axes(direction), lo = Axes(min), hi = Axes(max);
            float near = 0, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        enter = 0;
                        return false;
                    }
                }
                else
                {
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
            }
            enter = near;
            return near <= far;
        }
    }
}
