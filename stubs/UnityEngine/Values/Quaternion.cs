// Stand-in for UnityEngine.Quaternion: a unit quaternion with Unity's Z, X, Y Euler order, in
// degrees. Unity does not run here.
using System;

namespace UnityEngine
{
    /// <summary>A rotation.</summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Unity applies z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0f, y, 0f) * Axis(x, 0f, 0f) * Axis(0f, 0f, z);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        // One of x, y, z is non-zero: a rotation of that many degrees about that axis.
        static Quaternion Axis(float x, float y, float z)
        {
            double half = (x + y + z) * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(x != 0f ? s : 0f, y != 0f ? s : 0f, z != 0f ? s : 0f, (float)Math.Cos(half));
        }

        /// <summary>
        /// This stub has no setter, while Unity's eulerAngles can also be assigned to set the
        /// rotation.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * (y * z - w * x);
                double ex = Math.Asin(Math.Clamp(-m12, -1.0, 1.0));
                double ey, ez;
                if (Math.Abs(m12) < 0.999999)
                {
                    ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                    ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
                }
                else
                {
                    ey = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
                    ez = 0.0;
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        // Radians (from Asin or Atan2) to degrees in [0, 360), as Unity reports them; never -0.
        static float Degrees(double radians)
        {
            float d = (float)(radians < 0.0 ? radians * 180.0 / Math.PI + 360.0 : radians * 180.0 / Math.PI);
            return d >= 360f || d == 0f ? 0f : d;
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w), 1f);
            return dot > 0.999999f ? 0f : (float)(Math.Acos(dot) * 2.0 * 180.0 / Math.PI);
        }

        public static bool operator ==(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w > 0.999999f;
        }

        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
        /// <summary>
        /// HashCode.Combine is seeded per process, so hash codes here change between runs, while
        /// Unity's are fixed for given components.
        /// </summary>
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
        public override string ToString() { return string.Format("({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }
    }
}
