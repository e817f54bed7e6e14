// A stand-in for the Unity engine, not Unity's code: the vector, rotation, colour and random
// helpers that the scripts in src/ call, written from those calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = Distance(current, target);
            return distance <= maxDistanceDelta || distance == 0 ? target : current + (target - current) / distance * maxDistanceDelta;
        }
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

        // Degrees; turned about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            Multiply(Multiply(Axis(y, new Vector3(0, 1, 0)), Axis(x, new Vector3(1, 0, 0))), Axis(z, new Vector3(0, 0, 1)));

        // Up stays world up: a yaw and a pitch that turn (0, 0, 1) onto forward.
        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward gives identity here without the warning Unity logs for a zero viewing
            // vector.
            if (forward.magnitude == 0) return identity;
            var f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
            float angle = MathF.Acos(MathF.Min(dot * sign, 1)), sin = MathF.Sin(angle);
            float wa = sin < 1e-5f ? 1 - t : MathF.Sin((1 - t) * angle) / sin;
            float wb = (sin < 1e-5f ? t : MathF.Sin(t * angle) / sin) * sign;
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        private static Quaternion Axis(float degrees, Vector3 axis)
        {
            var half = degrees * MathF.PI / 360;
            var s = axis * MathF.Sin(half);
            return new Quaternion(s.x, s.y, s.z, MathF.Cos(half));
        }

        private static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b) { a = x.a + y.a };
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => MathF.Max(0, MathF.Min(1, value));
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        // The upper bound is excluded; Range(n, n) is n.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? source.Next(minInclusive, maxExclusive) : minInclusive;

        // Both bounds are included.
        public static float Range(float minInclusive, float maxInclusive) =>
            (float)(minInclusive + (maxInclusive - minInclusive) * (source.Next(int.MaxValue) / (double)(int.MaxValue - 1)));
    }
}
