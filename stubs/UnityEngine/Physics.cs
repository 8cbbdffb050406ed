// Stand-in for the game engine's physics (bodies, box-shaped colliders, queries, triggers): plain, not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        [NonSerialized] internal Vector3 acceleration;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>Acts over the next fixed step; Force is divided by mass.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => acceleration += mode == ForceMode.Force ? force / mass : force;

        /// <summary>
        /// The transform moves at once here. Unity applies the move during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;
    }

    public class FixedJoint : Component
    {
        /// <summary>
        /// Nothing in this stub reads connectedBody, so the joint holds no bodies together, unlike
        /// Unity's.
        /// </summary>
        public Rigidbody connectedBody;
    }

    /// <summary>Every collider is taken as its world axis-aligned box.</summary>
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        /// <summary>
        /// Nothing here reads this field. Unity drops contacts with colliders on the layers it
        /// holds.
        /// </summary>
        public LayerMask excludeLayers;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal abstract (Vector3 min, Vector3 max) Bounds();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        internal override (Vector3 min, Vector3 max) Bounds() =>
            Physics.Box(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size) / 2f, transform.rotation);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override (Vector3 min, Vector3 max) Bounds()
        {
            var scale = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            var c = transform.TransformPoint(center);
            return (c - Vector3.one * r, c + Vector3.one * r);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.live).ToList();

        internal static (Vector3 min, Vector3 max) Box(Vector3 center, Vector3 halfExtents, Quaternion rotation)
        {
            var extents = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                var side = Vector3.zero;
                side[axis] = Math.Abs(halfExtents[axis]);
                var turned = rotation * side;
                extents += new Vector3(Math.Abs(turned.x), Math.Abs(turned.y), Math.Abs(turned.z));
            }
            return (center - extents, center + extents);
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int i = 0; i < 3; i++)
            {
                if (a.max[i] < b.min[i] || b.max[i] < a.min[i]) return false;
            }
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>The nearest collider within the distance, triggers included; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            direction = direction.normalized;
            bool found = false;
            foreach (var collider in Colliders())
            {
                var (min, max) = collider.Bounds();
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(direction[i]) < 1e-8f)
                    {
                        miss = origin[i] < min[i] || origin[i] > max[i];
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0f || near > maxDistance || found && near >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = collider, distance = near, point = origin + direction * near };
                found = true;
            }
            return found;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var box = Box(center, halfExtents, orientation);
            return Colliders().Where(c => Overlap(box, c.Bounds())).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
        {
            var (min, max) = c.Bounds();
            var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
            return (closest - position).sqrMagnitude <= radius * radius;
        }).ToArray();

        /// <summary>Integrates bodies, pushes them out of solid colliders, then sends OnTriggerEnter for new trigger contacts.</summary>
        internal static void Step(float dt)
        {
            var all = Object.FindObjectsOfType<Rigidbody>();
            var bodies = all.Where(b => !b.isKinematic).ToList();
            foreach (var body in all)
            {
                if (!body.isKinematic)
                {
                    body.velocity += (body.acceleration + (body.useGravity ? gravity : Vector3.zero)) * dt;
                    body.position += body.velocity * dt;
                }
                body.acceleration = Vector3.zero;
            }

            var colliders = Colliders();
            var solid = colliders.Where(c => !c.isTrigger).ToList();
            foreach (var body in bodies)
            {
                foreach (var own in solid.Where(c => c.attachedRigidbody == body))
                {
                    foreach (var other in solid.Where(c => c.attachedRigidbody != body))
                    {
                        var (a, b) = (own.Bounds(), other.Bounds());
                        int axis = -1;
                        float least = float.PositiveInfinity;
                        for (int i = 0; i < 3; i++)
                        {
                            float depth = Math.Min(a.max[i], b.max[i]) - Math.Max(a.min[i], b.min[i]);
                            if (depth <= 0f) { axis = -1; break; }
                            if (depth < least) (least, axis) = (depth, i);
                        }
                        if (axis < 0) continue;
                        var push = Vector3.zero;
                        push[axis] = a.min[axis] + a.max[axis] < b.min[axis] + b.max[axis] ? -least : least;
                        body.position += push;
                        var velocity = body.velocity;
                        velocity[axis] = 0f;
                        body.velocity = velocity;
                    }
                }
            }

            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    var (bodyA, bodyB) = (a.attachedRigidbody, b.attachedRigidbody);
                    if (!a.isTrigger && !b.isTrigger || bodyA == null && bodyB == null || bodyA == bodyB) continue;
                    if (!a.live || !b.live || !Overlap(a.Bounds(), b.Bounds())) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        /// <summary>
        /// Only OnTriggerEnter is sent here. Unity also sends OnTriggerStay while a pair keeps
        /// touching, OnTriggerExit when the pair parts, and OnCollisionEnter for solid contacts.
        /// </summary>
        static void Enter(Collider self, Collider other)
        {
            if (self.destroyed) return;
            Engine.SendToObject(self.gameObject, "OnTriggerEnter", other);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, "OnTriggerEnter", other);
        }
    }
}
