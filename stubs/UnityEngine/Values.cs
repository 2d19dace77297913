// Stand-in for the Unity engine: vectors, the rotation type and colours. Axes as Unity has them:
// y up, z forward, x right.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    /// <summary>
    /// Equality here is exact, field by field as a record struct gives, unlike Unity, whose == also
    /// counts vectors within about 1e-5 of each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3();
        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized => sqrMagnitude > 1e-10f ? this * (1 / MathF.Sqrt(sqrMagnitude)) : zero;
        public void Normalize() => this = normalized;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Numerics.Vector3(Vector3 v) => new Numerics.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal Numerics.Quaternion value;
        internal Quaternion(Numerics.Quaternion value) => this.value = value;
    }

    public record struct Color(float r, float g, float b, float a);

    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }
}
