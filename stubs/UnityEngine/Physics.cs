// Stand-in for Unity's physics: rigid bodies, box and wheel colliders, gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>
        /// centerOfMass and constraints are never read by Physics, unlike Unity, where they shape
        /// how the body moves and turns.
        /// </summary>
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Changes velocity at once, unlike Unity, which gathers forces and applies them at the
        /// next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.Acceleration) velocity += force * Time.deltaTime;
            else velocity += force / mass * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Vector3 center;
    }

    public struct JointSpring { }

    public struct WheelFrictionCurve { }

    public struct WheelHit
    {
        public Vector3 point;
    }

    /// <summary>
    /// The mass, suspensionSpring and both friction curves are never read by Move or Ground, unlike
    /// Unity's wheel model, which uses them for suspension and grip.
    /// </summary>
    public class WheelCollider : Collider
    {
        public float mass = 1;
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public JointSpring suspensionSpring;
        public WheelFrictionCurve forwardFriction;
        public WheelFrictionCurve sidewaysFriction;
        public float motorTorque;
        public float brakeTorque;
        public float rpm { get; internal set; }
        public bool isGrounded { get; internal set; }
        internal Vector3 groundPoint;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit { point = groundPoint };
            return isGrounded;
        }
    }

    // One step a frame of Time.deltaTime. Boxes are axis-aligned: position + center +/- size / 2, rotation and scale ignored.
    // No rotation dynamics.
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            touching = new HashSet<(Collider, Collider)>();
        }

        static (Vector3 min, Vector3 max) Bounds(BoxCollider box, Vector3 offset = default)
        {
            var c = box.transform.position + box.center + offset;
            return (c - box.size / 2, c + box.size / 2);
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        internal static void Step(List<GameObject> scene)
        {
            float dt = Time.deltaTime;
            if (dt <= 0) return;
            var boxes = scene.SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            var before = boxes.ToDictionary(b => b, b => Bounds(b));
            // Bodies only collide by being stopped in Move, and no OnCollisionEnter is sent,
            // unlike Unity.
            foreach (var body in scene.Select(o => o.rigidbody).Where(r => r != null).ToList()) Move(body, boxes, dt);
            Triggers(boxes, before);
        }

        // Gravity; grounded wheels push the body along its forward by motorTorque / radius and brake its forward
        // speed toward 0 by brakeTorque / radius; walls stop it; grounded wheels stop its fall and lift it to rest on them.
        static void Move(Rigidbody body, List<BoxCollider> boxes, float dt)
        {
            var t = body.transform;
            var parts = t.Tree().SelectMany(x => x.gameObject.components).ToList();
            var wheels = parts.OfType<WheelCollider>().ToList();
            var v = body.velocity + gravity * dt;
            var forward = t.forward;
            float speed = Vector3.Dot(v, forward), motor = 0, brake = 0;
            foreach (var w in wheels.Where(w => w.isGrounded))
            {
                motor += w.motorTorque / w.radius;
                brake += w.brakeTorque / w.radius;
            }
            float driven = speed + motor / body.mass * dt, slowed = brake / body.mass * dt;
            driven = driven > 0 ? Math.Max(0, driven - slowed) : Math.Min(0, driven + slowed);
            v += forward * (driven - speed);

            var step = v * dt;
            var others = boxes.Where(o => !o.isTrigger && o.transform.root != t).Select(o => Bounds(o)).ToList();
            foreach (var own in parts.OfType<BoxCollider>().Where(b => !b.isTrigger))
                if (others.Any(o => Overlap(Bounds(own, step), o) && !Overlap(Bounds(own), o)))
                {
                    step.x = step.z = 0;
                    v.x = v.z = 0;
                }
            t.position += step;

            float lift = float.NegativeInfinity;
            foreach (var w in wheels)
            {
                Ground(w, boxes, t);
                if (w.isGrounded) lift = Math.Max(lift, w.groundPoint.y + w.radius - (w.transform.position + w.center).y);
            }
            if (lift > float.NegativeInfinity && v.y <= 0)
            {
                v.y = 0;
                t.position += new Vector3(0, lift, 0);
            }
            body.velocity = v;
            foreach (var w in wheels) w.rpm = Vector3.Dot(v, forward) / (2 * (float)Math.PI * w.radius) * 60;
        }

        // A wheel is grounded where the top of another object's solid box lies under it within radius + suspensionDistance.
        static void Ground(WheelCollider w, List<BoxCollider> boxes, Transform body)
        {
            var p = w.transform.position + w.center;
            w.isGrounded = false;
            foreach (var box in boxes.Where(b => !b.isTrigger && b.transform.root != body))
            {
                var (min, max) = Bounds(box);
                float d = p.y - max.y;
                if (p.x < min.x || p.x > max.x || p.z < min.z || p.z > max.z || d < -w.radius || d > w.radius + w.suspensionDistance) continue;
                if (!w.isGrounded || max.y > w.groundPoint.y) w.groundPoint = new Vector3(p.x, max.y, p.z);
                w.isGrounded = true;
            }
        }

        // A trigger box, checked over its path in the step, that starts to overlap another collider, one of the two with
        // a Rigidbody: OnTriggerEnter goes to the behaviours of both objects, once per new overlap.
        static void Triggers(List<BoxCollider> boxes, Dictionary<BoxCollider, (Vector3 min, Vector3 max)> before)
        {
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                var a = boxes[i];
                if (!a.isTrigger) continue;
                var end = Bounds(a);
                var start = before[a];
                var path = (new Vector3(Math.Min(start.min.x, end.min.x), Math.Min(start.min.y, end.min.y), Math.Min(start.min.z, end.min.z)),
                            new Vector3(Math.Max(start.max.x, end.max.x), Math.Max(start.max.y, end.max.y), Math.Max(start.max.z, end.max.z)));
                for (int j = 0; j < boxes.Count; j++)
                {
                    var b = boxes[j];
                    if (b.gameObject == a.gameObject || b.isTrigger && j < i || a.rigidbody == null && b.rigidbody == null) continue;
                    if (Overlap(path, Bounds(b))) now.Add((a, b));
                }
            }
            // Only OnTriggerEnter is sent, and Unity also sends OnTriggerStay and OnTriggerExit.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Tell(a, b);
                Tell(b, a);
            }
            touching = now;
        }

        static void Tell(Collider to, Collider other)
        {
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Send(b, "OnTriggerEnter", other);
        }
    }
}
