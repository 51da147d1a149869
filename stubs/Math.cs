/*
 * Stand-in for the Unity engine's math types: vectors, quaternions, colours, Random and Time, with
 * the rules of shared/engine.md. System.Numerics does the quaternion work.
 */
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        Vector3 step = (Vector3)target - current;
        float distance = step.magnitude;
        return distance <= maxDistanceDelta ? target : (Vector3)current + step * (maxDistanceDelta / distance);
    }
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

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// A zero vector divides by zero here and gives NaN components, unlike Unity, which returns the
    /// zero vector for a very short vector.
    /// </summary>
    public Vector3 normalized => this * (1 / magnitude);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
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
    N.Quaternion Numerics => new N.Quaternion(x, y, z, w);
    internal Quaternion inverse => From(N.Quaternion.Inverse(Numerics));
    static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

    public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Numerics * b.Numerics);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Numerics);
        return new Vector3(r.X, r.Y, r.Z);
    }

    public static Quaternion Euler(float x, float y, float z) => From(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

    public Vector3 eulerAngles
    {
        get
        {
            float m02 = 2 * (x * z + w * y), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
            float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
            return new Vector3(Degrees(MathF.Asin(Math.Clamp(-m12, -1f, 1f))), Degrees(MathF.Atan2(m02, m22)), Degrees(MathF.Atan2(m10, m11)));
        }
    }

    static float Degrees(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;

    // When forward and upwards are parallel, upwards is taken as y.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 zAxis = forward.normalized;
        Vector3 xAxis = Vector3.Cross(upwards, zAxis);
        if (xAxis.magnitude < 1e-6f)
        {
            xAxis = Vector3.Cross(new Vector3(0, 1, 0), zAxis);
        }
        xAxis = xAxis.normalized;
        Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
        return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
            xAxis.x, xAxis.y, xAxis.z, 0, yAxis.x, yAxis.y, yAxis.z, 0, zAxis.x, zAxis.y, zAxis.z, 0, 0, 0, 0, 1)));
    }

    public static float Angle(Quaternion a, Quaternion b) => Degrees(2 * MathF.Acos(MathF.Min(MathF.Abs(N.Quaternion.Dot(a.Numerics, b.Numerics)), 1)));

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Lerp(a.Numerics, b.Numerics, Math.Clamp(t, 0f, 1f)));
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;

    /// <summary>
    /// NextDouble stays below 1, so max is never returned, unlike Unity's float Range, which can
    /// return max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 here, unlike Unity, where deltaTime in Update gives the time the last frame
    /// took. Every per-frame step is therefore exact, for example speed 5 moves 0.1 units a frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}
