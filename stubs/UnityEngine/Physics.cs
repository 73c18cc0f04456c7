// Stand-in for Unity's physics: rigid bodies, box and wheel colliders, gravity.
namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public Vector3 centerOfMass;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.Acceleration) velocity += force * Time.deltaTime;
            else if (mode == ForceMode.Force) velocity += force / mass * Time.deltaTime;
            else velocity += force;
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

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); }
    }
}
