// Stand-in for Unity (UnityEngine): the math types, with the members that the game calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Equality, == included, is exact in this stub, unlike Unity, where == on vectors allows a
    /// small tolerance.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new(0, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public record struct Vector4(float x, float y, float z, float w)
    {
        public static Vector4 zero => new(0, 0, 0, 0);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        // Rotates v by the unit quaternion q: v + 2w(u×v) + 2u×(u×v), u being q's vector part.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float cx = q.y * v.z - q.z * v.y, cy = q.z * v.x - q.x * v.z, cz = q.x * v.y - q.y * v.x;
            return new(v.x + 2 * (q.w * cx + q.y * cz - q.z * cy), v.y + 2 * (q.w * cy + q.z * cx - q.x * cz), v.z + 2 * (q.w * cz + q.x * cy - q.y * cx));
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color black => new(0, 0, 0, 1);
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static int RoundToInt(float f) => (int)Math.Round(f); // halves to even, as Unity's
    }

    public static class Random
    {
        static readonly System.Random Generator = new();
        public static int Range(int min, int max) => min < max ? Generator.Next(min, max) : min; // max excluded
        /// <summary>
        /// The result never reaches max here, unlike Unity, whose float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Generator.NextDouble() * (max - min);
    }
}
