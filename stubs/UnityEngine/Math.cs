// Stand-in for Unity's math types: Vector2, Vector3, Quaternion, Mathf, Rect, Color and Random.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the few Unity math types and members that the game and tests call. Rotations use
    /// Unity's z, then x, then y Euler order. Random can be reseeded, so runs repeat.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        // The angle between two directions in degrees, 0 to 180.
        public static float Angle(Vector3 from, Vector3 to)
        {
            float m = from.magnitude * to.magnitude;
            // Here only an exact zero length gives 0. Unity already returns 0 once the product of
            // the lengths falls below a tiny epsilon.
            if (m == 0) return 0;
            return (float)(System.Math.Acos(System.Math.Clamp(Dot(from, to) / m, -1f, 1f)) * 180 / System.Math.PI);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            double half = degrees * System.Math.PI / 360;
            float s = (float)System.Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(half));
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) { return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1); }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        // The angles, in degrees from 0 to 360, that Euler turns back into this rotation.
        public Vector3 eulerAngles
        {
            get
            {
                double d = 180 / System.Math.PI;
                return new Vector3(
                    Mathf.Repeat((float)(System.Math.Asin(System.Math.Clamp(2 * (w * x - y * z), -1, 1)) * d), 360),
                    Mathf.Repeat((float)(System.Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * d), 360),
                    Mathf.Repeat((float)(System.Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * d), 360));
            }
        }

        // The rotation that looks along forward with the world's up kept up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            double yaw = System.Math.Atan2(forward.x, forward.z);
            double pitch = System.Math.Atan2(-forward.y, System.Math.Sqrt(forward.x * forward.x + forward.z * forward.z));
            return Euler((float)(pitch * 180 / System.Math.PI), (float)(yaw * 180 / System.Math.PI), 0);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Unity clamps this result to 0..length, and this stub does not. For ordinary input both
        /// give the same answer, e.g. t = -90 and length 360 gives 270.
        /// </summary>
        public static float Repeat(float t, float length) { return t - (float)System.Math.Floor(t / length) * length; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        static int seedValue;

        public static int seed { get { return seedValue; } set { seedValue = value; generator = new System.Random(value); } }

        // An int from min up to max, max excluded.
        public static int Range(int min, int max) { return max > min ? min + generator.Next(max - min) : min; }

        // A float from min to max.
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }
}
