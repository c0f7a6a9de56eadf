// Stand-in for the Unity engine's 2D physics, which cannot be had here: plain axis-aligned boxes, no rotation,
// no joint forces. A dynamic body falls unless it rests on a solid box without a dynamic body or hangs by a hinge;
// boxes that begin to overlap get OnTriggerEnter2D or OnCollisionEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        internal Vector2? target;

        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>
        /// Taken at the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            target = position;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal abstract Vector2 Min { get; }
        internal abstract Vector2 Max { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        internal override Vector2 Min => (Vector2)transform.position + offset - size / 2f;
        internal override Vector2 Max => (Vector2)transform.position + offset + size / 2f;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool Dynamic(Rigidbody2D body) => body != null && !body.isKinematic;

        static bool Overlap(Collider2D a, Collider2D b) => a.Min.x < b.Max.x && b.Min.x < a.Max.x && a.Min.y < b.Max.y && b.Min.y < a.Max.y;

        /// <summary>
        /// The nearest box on the mask's layers met within the distance; a box around the origin is met at 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = ~4)
        {
            direction.Normalize();
            RaycastHit2D nearest = default;
            foreach (Collider2D collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float near = 0f, far = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    float from = axis == 0 ? origin.x : origin.y, step = axis == 0 ? direction.x : direction.y;
                    float low = axis == 0 ? collider.Min.x : collider.Min.y, high = axis == 0 ? collider.Max.x : collider.Max.y;
                    if (Math.Abs(step) < 1e-9f)
                    {
                        far = from < low || from > high ? -1f : far;
                        continue;
                    }
                    float a = (low - from) / step, b = (high - from) / step;
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near <= far && (!nearest || near < nearest.distance))
                {
                    nearest = new RaycastHit2D { collider = collider, rigidbody = collider.attachedRigidbody, distance = near };
                }
            }
            return nearest;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Colliders().Where(c => (new Vector2(Math.Clamp(point.x, c.Min.x, c.Max.x), Math.Clamp(point.y, c.Min.y, c.Max.y)) - point).magnitude <= radius).ToArray();
        }

        /// <summary>
        /// One fixed step: pending MovePositions, gravity and velocities, then the contacts that are new.
        /// </summary>
        internal static void Step(float delta)
        {
            List<Collider2D> colliders = Colliders();
            List<Collider2D> ground = colliders.Where(c => !c.isTrigger && !Dynamic(c.attachedRigidbody)).ToList();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.target.HasValue)
                {
                    body.position = body.target.Value;
                    body.target = null;
                }
                if (Dynamic(body))
                {
                    if (Hangs(body, new HashSet<Rigidbody2D>()))
                    {
                        body.velocity = Vector2.zero;
                        continue;
                    }
                    bool rests = colliders.Any(c => !c.isTrigger && c.attachedRigidbody == body && ground.Any(g => Overlap(c, g)));
                    body.velocity.y = rests && body.velocity.y <= 0f ? 0f : body.velocity.y + Gravity * delta;
                }
                body.position += body.velocity * delta;
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    // A kinematic body still gets OnCollisionEnter2D here with a box that has no
                    // body, whereas Unity by default reports only trigger contacts between a
                    // kinematic body and a static collider.
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || a.gameObject == b.gameObject || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        began.Add((a, b));
                    }
                }
            }
            // Only contacts that begin are tracked, so no Stay or Exit message is ever sent,
            // unlike Unity, which also sends OnCollisionStay2D, OnCollisionExit2D, OnTriggerStay2D
            // and OnTriggerExit2D.
            touching = now;

            foreach ((Collider2D a, Collider2D b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    continue;
                }
                Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                Vector2 velocityA = bodyA == null ? Vector2.zero : bodyA.velocity, velocityB = bodyB == null ? Vector2.zero : bodyB.velocity;
                // Unlike Unity, which pushes the boxes apart and keeps the motion along the
                // surface, this stub zeroes the whole velocity of the dynamic body and leaves the
                // boxes overlapping; both velocities were read above, before this.
                if (Dynamic(bodyA) != Dynamic(bodyB))
                {
                    (Dynamic(bodyA) ? bodyA : bodyB).velocity = Vector2.zero;
                }
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = velocityB - velocityA });
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = velocityA - velocityB });
            }
        }

        /// <summary>
        /// Hangs by a hinge on a live body that is kinematic or hangs in turn.
        /// </summary>
        static bool Hangs(Rigidbody2D body, HashSet<Rigidbody2D> seen)
        {
            seen.Add(body);
            return body.gameObject.components.OfType<HingeJoint2D>().Select(h => h.connectedBody).Any(other => other != null
                && other.gameObject.activeInHierarchy && (other.isKinematic || (!seen.Contains(other) && Hangs(other, seen))));
        }
    }
}
