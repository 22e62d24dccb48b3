// Stand-in for the engine's math value types: vectors, rotations, Mathf, colours, Rect, Random, AnimationCurve.

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero => new Vector2(0, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0) { }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => Mathf.Sqrt(sqrMagnitude);
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public override bool Equals(object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
    public override int GetHashCode() => System.HashCode.Combine(x, y, z);
}

// Left-handed, y up, forward = +z; Euler angles in degrees, applied Z, then X, then Y.
public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 n = axis.normalized;
        float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
        return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
    }

    public static Quaternion Euler(float x, float y, float z) =>
        AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public Vector3 eulerAngles
    {
        get
        {
            float sx = 2 * (w * x - y * z), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
            float cx = Mathf.Sqrt(m10 * m10 + m11 * m11), ex = Mathf.Atan2(sx, cx), ey, ez;
            if (cx > 1e-3f)
            {
                ey = Mathf.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                ez = Mathf.Atan2(m10, m11);
            }
            else
            {   // pitch at +-90: roll folds into yaw
                ey = Mathf.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
                ez = 0;
            }
            return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
        }
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 up)
    {
        Vector3 f = forward.normalized;
        // A zero forward gives identity here with no message, while Unity also returns identity
        // but logs that the look rotation viewing vector is zero.
        if (f == Vector3.zero) return identity;
        Vector3 r = Vector3.Cross(up, f);
        if (r.sqrMagnitude < 1e-12f) r = Mathf.Abs(f.y) < 0.9f ? Vector3.Cross(Vector3.up, f) : Vector3.right;
        r = r.normalized;
        Vector3 u = Vector3.Cross(f, r);
        // Rotation matrix with columns r, u, f to quaternion.
        float t = r.x + u.y + f.z, s;
        if (t > 0)
        {
            s = Mathf.Sqrt(t + 1) * 2;
            return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
        }
        if (r.x > u.y && r.x > f.z)
        {
            s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
            return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
        }
        if (u.y > f.z)
        {
            s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
            return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
        }
        s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
        return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
}

public static class Mathf
{
    public const float PI = System.MathF.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
    public const float Infinity = float.PositiveInfinity;

    public static float Abs(float f) => System.Math.Abs(f);
    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0, 1);
    public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
    public static float Sin(float f) => System.MathF.Sin(f);
    public static float Cos(float f) => System.MathF.Cos(f);
    public static float Atan2(float y, float x) => System.MathF.Atan2(y, x);
    public static float Sqrt(float f) => System.MathF.Sqrt(f);
    public static float Pow(float f, float p) => System.MathF.Pow(f, p);
    public static float Ceil(float f) => System.MathF.Ceiling(f);
    public static float Floor(float f) => System.MathF.Floor(f);
    public static float Round(float f) => System.MathF.Round(f);
    public static int CeilToInt(float f) => (int)Ceil(f);
    public static int RoundToInt(float f) => (int)Round(f);
    public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1) { }

    public static Color white => new Color(1, 1, 1);
    public static Color black => new Color(0, 0, 0);
}

public struct Color32
{
    public byte r, g, b, a;
    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color32 Lerp(Color32 x, Color32 y, float t)
    {
        t = Mathf.Clamp01(t);
        return new Color32((byte)(x.r + (y.r - x.r) * t), (byte)(x.g + (y.g - x.g) * t), (byte)(x.b + (y.b - x.b) * t), (byte)(x.a + (y.a - x.a) * t));
    }

    static byte ToByte(float f) => (byte)Mathf.Round(Mathf.Clamp01(f) * 255);
    public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Random
{
    static System.Random s_Rng = new System.Random();

    /// <summary>
    /// The numbers come from System.Random, so a seed repeats its own sequence here but not the
    /// numbers Unity's generator gives for the same seed.
    /// </summary>
    public static void InitState(int seed) { s_Rng = new System.Random(seed); }
    // Upper bound excluded; with min > max the range is (max, min].
    public static int Range(int min, int max) =>
        min < max ? s_Rng.Next(min, max) : min > max ? s_Rng.Next(max + 1, min + 1) : min;
}

public struct Keyframe
{
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

// Evaluated piecewise linear between keys; outside them the first or last value holds.
public class AnimationCurve
{
    Keyframe[] m_Keys;

    /// <summary>
    /// Keys made with Keyframe(time, value) have zero tangents, so Unity eases into and out of each
    /// key where this stub draws straight lines. Only curves made by Linear and Constant evaluate
    /// as in Unity.
    /// </summary>
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    public Keyframe[] keys
    {
        get => (Keyframe[])m_Keys.Clone();
        set { m_Keys = (Keyframe[])value.Clone(); System.Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time)); }
    }

    public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
    public static AnimationCurve Constant(float t0, float t1, float v) => Linear(t0, v, t1, v);

    public float Evaluate(float time)
    {
        int n = m_Keys.Length;
        if (n == 0) return 0;
        if (time <= m_Keys[0].time) return m_Keys[0].value;
        for (int i = 1; i < n; i++)
        {
            Keyframe p = m_Keys[i - 1], q = m_Keys[i];
            if (time <= q.time) return Mathf.LerpUnclamped(p.value, q.value, (time - p.time) / (q.time - p.time));
        }
        return m_Keys[n - 1].value;
    }
}
