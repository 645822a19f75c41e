// Stand-in for part of the Unity engine: vectors, colours and the maths helpers that src/ calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            // Components are compared exactly here, unlike Unity, whose Vector3 == also counts
            // vectors that differ by a tiny amount as equal.
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && this == v;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        /// <summary>Lands exactly on the target once it is within maxDistanceDelta.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
                return target;
            return current + (target - current) * (maxDistanceDelta / distance);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return a * (1 - t) + b * t;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static readonly Color red = new Color(1, 0, 0);
        public static readonly Color white = new Color(1, 1, 1);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1)
        {
        }

        /// <summary>t is clamped to [0, 1]; at 1 the result is exactly b.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
        }

        public static float Lerp(float a, float b, float t)
        {
            t = Clamp(t, 0, 1);
            return a * (1 - t) + b * t;
        }

        /// <summary>Goes from 0 up to length and back as t grows.</summary>
        public static float PingPong(float t, float length)
        {
            // For negative t the C# remainder is negative, so this stub can return values below 0;
            // Unity wraps t into [0, 2 * length) first and stays within [0, length].
            float phase = t % (2 * length);
            return length - Math.Abs(phase - length);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }
}
