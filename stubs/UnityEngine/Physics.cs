// A stand-in for the Unity engine, written for this project: colliders as axis-aligned boxes (spheres
// as spheres for rays), raycasts, trigger messages, the character controller and rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore }
    public enum ForceMode { Force, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        // The box around the collider at its world centre: rotation moves the centre but does not turn the box.
        public Bounds bounds => new Bounds(transform.position + transform.rotation * center, Size);
        internal virtual Vector3 Size => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
        internal override Vector3 Size => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Size => new Vector3(2f, 2f, 2f) * radius;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }
        internal override Vector3 Size => new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);

        /// <summary>
        /// Returns nothing, unlike Unity's Move, which returns CollisionFlags; the body is moved as
        /// a box rather than a capsule, with a fixed step height instead of a stepOffset property
        /// and no slope limit.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Bounds box = bounds;
            isGrounded = Physics.Move(gameObject, ref box, motion);
            transform.position += box.center - bounds.center;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// The velocity changes at once, scaled by Time.deltaTime for Force, whereas Unity gathers
        /// forces and applies them at the next physics step; the Impulse and Acceleration modes are
        /// absent.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.VelocityChange ? force : force / mass * Time.deltaTime;
        }

        internal void Step(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                // Gravity is fixed at 9.81 down here; Unity takes it from Physics.gravity, which
                // scripts may change.
                velocity.y -= 9.81f * deltaTime;
            }
            Collider own = GetComponent<Collider>();
            Bounds start = own is null ? new Bounds(transform.position, Vector3.zero) : own.bounds, box = start;
            // One that ends the step standing on a solid loses its velocity (the stand-in's friction).
            if (Physics.Move(gameObject, ref box, velocity * deltaTime))
            {
                velocity = Vector3.zero;
            }
            transform.position += box.center - start.center;
        }
    }

    public static class Physics
    {
        const float Skin = 1e-4f, StepOffset = 0.3f;
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Counted()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // The nearest hit among the counted colliders on the mask's layers; the default mask skips layer 2.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (var collider in Counted())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                {
                    continue;
                }
                if (Hit(collider, ray, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.origin + ray.direction * distance };
                }
            }
            return found;
        }

        // No hit on a collider that holds the origin; one from its surface going in hits at distance 0.
        static bool Hit(Collider collider, Ray ray, out float distance)
        {
            Bounds box = collider.bounds;
            distance = 0f;
            if (collider is SphereCollider)
            {
                Vector3 offset = ray.origin - box.center;
                float along = Vector3.Dot(offset, ray.direction), outside = Vector3.Dot(offset, offset) - box.extents.x * box.extents.x;
                float discriminant = along * along - outside;
                distance = discriminant < 0f ? -1f : -along - MathF.Sqrt(discriminant);
                return outside >= 0f && distance >= 0f;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool inside = true;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis], min = box.min[axis], max = box.max[axis];
                inside &= o > min && o < max;
                if (MathF.Abs(d) < 1e-8f)
                {
                    if (o < min || o > max)
                    {
                        return false;
                    }
                    continue;
                }
                near = MathF.Max(near, MathF.Min((min - o) / d, (max - o) / d));
                far = MathF.Min(far, MathF.Max((min - o) / d, (max - o) / d));
            }
            distance = MathF.Max(near, 0f);
            return !inside && near <= far && far > 0f;
        }

        static bool Overlap(Bounds a, Bounds b, int axis) => a.min[axis] < b.max[axis] - Skin && b.min[axis] < a.max[axis] - Skin;
        static bool Overlap(Bounds a, Bounds b) => Overlap(a, b, 0) && Overlap(a, b, 1) && Overlap(a, b, 2);

        // Moves the box along y, then x, then z against the solids of other objects; tells whether it ends standing on one.
        internal static bool Move(GameObject self, ref Bounds box, Vector3 motion)
        {
            var solids = Counted().Where(c => !c.isTrigger && c.gameObject != self).Select(c => c.bounds).ToList();
            Bounds start = box;
            if (motion.y < 0f)
            {
                // Lands on the highest solid that it would pass through or already dips into.
                float bottom = box.min.y + motion.y;
                foreach (var solid in solids.Where(s => Overlap(start, s, 0) && Overlap(start, s, 2) && s.max.y >= bottom && s.max.y <= start.max.y))
                {
                    bottom = Math.Max(bottom, solid.max.y);
                }
                box.center.y += bottom - box.min.y;
            }
            else if (motion.y > 0f)
            {
                float top = box.max.y + motion.y;
                foreach (var solid in solids.Where(s => Overlap(start, s, 0) && Overlap(start, s, 2) && s.min.y >= start.max.y - Skin))
                {
                    top = Math.Min(top, solid.min.y);
                }
                box.center.y += top - box.max.y;
            }
            for (int axis = 0; axis < 3; axis += 2)
            {
                float d = motion[axis];
                Bounds moved = box, swept = box;
                moved.center[axis] += d;
                swept.center[axis] += d / 2f;
                swept.extents[axis] += Math.Abs(d) / 2f;
                Bounds from = box;
                var blockers = solids.Where(s => Overlap(swept, s) && !Overlap(from, s)).ToList();
                if (blockers.Count == 0)
                {
                    box = moved;
                }
                else if (blockers.All(s => s.max.y - from.min.y <= StepOffset))
                {
                    box = moved;
                    box.center.y += blockers.Max(s => s.max.y) - box.min.y;
                }
                else if (d > 0f)
                {
                    box.center[axis] += Math.Max(0f, Math.Min(d, blockers.Min(s => s.min[axis]) - box.max[axis] - Skin));
                }
                else
                {
                    box.center[axis] += Math.Min(0f, Math.Max(d, blockers.Max(s => s.max[axis]) - box.min[axis] + Skin));
                }
            }
            Bounds end = box;
            return solids.Any(s => Overlap(end, s, 0) && Overlap(end, s, 2) && Math.Abs(s.max.y - end.min.y) < 1e-3f);
        }

        // Each step, every pair of counted colliders, one at least a trigger, whose boxes overlap gets
        // Enter, then Stay, then Exit when they part; a pair whose collider stops counting is dropped.
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                body.Step(deltaTime);
            }
            // Solid contacts raise no OnCollision messages here, unlike Unity, which sends them
            // for touching solids.
            var colliders = Counted();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A pair needs no Rigidbody to get trigger messages here, while Unity sends
                    // them only when at least one of the two colliders has a Rigidbody attached.
                    if ((a.isTrigger || b.isTrigger) && Overlap(a.bounds, b.bounds))
                    {
                        var pair = a.id < b.id ? (a, b) : (b, a);
                        now.Add(pair);
                        Message(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
                    }
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)).ToList())
            {
                Message(pair, "OnTriggerExit");
            }
            touching = now;
        }

        static void Message((Collider a, Collider b) pair, string message)
        {
            foreach (var behaviour in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, message, pair.b);
            }
            foreach (var behaviour in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, message, pair.a);
            }
        }
    }
}
