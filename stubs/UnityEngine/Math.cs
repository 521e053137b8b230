// Stand-in for the Unity engine: the math types, in Unity's conventions (y-up, z-forward, angles in degrees).
using System;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);

    /// <summary>
    /// Any index other than 0 or 1 gives z, whereas Unity throws for an index outside 0 to 2.
    /// </summary>
    public float this[int index] => index == 0 ? x : index == 1 ? y : z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        axis = axis.normalized;
        float half = angle * Mathf.Deg2Rad / 2, sin = MathF.Sin(half);
        return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, MathF.Cos(half));
    }

    // z first, then x, then y, as Unity does.
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // Looks along forward with the world's up; a zero vector gives identity.
    public static Quaternion LookRotation(Vector3 forward)
    {
        if (forward.magnitude < 1e-5f) return identity;
        forward = forward.normalized;
        return Euler(-MathF.Asin(forward.y) * Mathf.Rad2Deg, MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
    public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
    {
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
        float angle = MathF.Acos(Math.Min(dot * sign, 1f)), sin = MathF.Sin(angle);
        float wa = sin < 1e-4f ? 1 - t : MathF.Sin((1 - t) * angle) / sin;
        float wb = (sin < 1e-4f ? t : MathF.Sin(t * angle) / sin) * sign;
        return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public static class Mathf
{
    public const float PI = MathF.PI, Infinity = float.PositiveInfinity, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;

    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Clamp01(float value) => Clamp(value, 0, 1);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
}

public struct Color
{
    public float r, g, b, a;

    public static Color black => new Color { a = 1 };
}

public class AnimationCurve
{
    private float timeStart, valueStart, timeEnd, valueEnd;

    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
        new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

    // Smooth between its two keys, flat at each, clamped outside them.
    public float Evaluate(float time)
    {
        float s = Mathf.Clamp01((time - timeStart) / (timeEnd - timeStart));
        return valueStart + (valueEnd - valueStart) * s * s * (3 - 2 * s);
    }
}
