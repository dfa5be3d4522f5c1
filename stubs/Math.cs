// Stand-in for Unity's vectors, rotations, colours and random numbers: plain float arithmetic,
// with only what the scripts and the host call. Not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Vector3 defines == as an approximate comparison; this one defines no ==, and the
    /// default struct Equals that the tests use compares the three floats exactly.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees, turned about z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
            Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        private static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        private static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        internal static float Clamp01(float t) => Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        // Upper bound excluded.
        public static int Range(int min, int max) => Source.Next(min, max);

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * (float)(Source.Next(int.MaxValue) / (int.MaxValue - 1.0));

        // Uniform over all rotations.
        public static Quaternion rotation
        {
            get
            {
                float u = Range(0f, 1f), a = Range(0f, 2 * (float)Math.PI), b = Range(0f, 2 * (float)Math.PI);
                float p = (float)Math.Sqrt(1 - u), q = (float)Math.Sqrt(u);
                return new Quaternion(p * (float)Math.Sin(a), p * (float)Math.Cos(a), q * (float)Math.Sin(b), q * (float)Math.Cos(b));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.magnitude > 1);
                return v;
            }
        }

        // Hue, saturation and value each random in 0..1, opaque.
        public static Color ColorHSV()
        {
            float h = Range(0f, 1f) * 6, s = Range(0f, 1f), v = Range(0f, 1f), f = h - (int)h;
            float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            var rgb = new[] { (v, t, p), (q, v, p), (p, v, t), (p, q, v), (t, p, v), (v, p, q) }[(int)h % 6];
            return new Color(rgb.Item1, rgb.Item2, rgb.Item3);
        }
    }
}
