// Stand-in for the Unity engine: vectors, quaternions, colours, Mathf and Random.
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 down => new Vector2(0, -1);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
  }

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float) Math.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    internal static Vector3 Cross(Vector3 a, Vector3 b) =>
      new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    /// <summary>Moves at most maxDistanceDelta toward target, never past it.</summary>
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
      var d = target - current;
      var m = d.magnitude;
      return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
  }

  public struct Quaternion {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    /// <summary>Degrees, in Unity's order: about z first, then x, then y.</summary>
    public static Quaternion Euler(float x, float y, float z) => axis(0, 1, 0, y) * axis(1, 0, 0, x) * axis(0, 0, 1, z);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    static Quaternion axis(float ax, float ay, float az, float degrees) {
      var h = degrees * Mathf.Deg2Rad / 2;
      var s = (float) Math.Sin(h);
      return new Quaternion(ax * s, ay * s, az * s, (float) Math.Cos(h));
    }

    /// <summary>The inverse of a unit quaternion.</summary>
    internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

    /// <summary>The Euler angles that give this rotation, each in [0, 360).</summary>
    public Vector3 eulerAngles {
      get {
        float m12 = 2 * (y * z - w * x), gimbal = Math.Abs(m12);
        var ex = Math.Asin(Math.Clamp(-m12, -1f, 1f));
        var ey = gimbal > 0.99999f
          ? Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z))
          : Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
        var ez = gimbal > 0.99999f ? 0 : Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
        return new Vector3(degrees(ex), degrees(ey), degrees(ez));
      }
    }

    static float degrees(double radians) {
      var d = (float) (radians * Mathf.Rad2Deg) % 360;
      return d < 0 ? d + 360 : d;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
    );

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      var u = new Vector3(q.x, q.y, q.z);
      var t = Vector3.Cross(u, v) * 2;
      return v + t * q.w + Vector3.Cross(u, t);
    }
  }

  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1, 1, 1);

    /// <summary>t is clamped to [0, 1].</summary>
    public static Color Lerp(Color a, Color b, float t) {
      t = Mathf.Clamp01(t);
      return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public static implicit operator Color32(Color c) => new Color32(@byte(c.r), @byte(c.g), @byte(c.b), @byte(c.a));
    static byte @byte(float v) => (byte) Math.Round(Mathf.Clamp01(v) * 255);
  }

  public struct Color32 {
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
  }

  public static class Mathf {
    public const float Deg2Rad = (float) (Math.PI / 180), Rad2Deg = (float) (180 / Math.PI);

    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    internal static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
    /// <summary>t is clamped to [0, 1].</summary>
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float Abs(float f) => Math.Abs(f);
    public static float Atan2(float y, float x) => (float) Math.Atan2(y, x);
    public static float Cos(float f) => (float) Math.Cos(f);
    public static float Sin(float f) => (float) Math.Sin(f);
  }

  /// <summary>
  /// The int Range hands min and max straight to System.Random.Next, which throws when min is
  /// greater than max, unlike Unity's Range, which returns a value then.
  /// </summary>
  public static class Random {
    /// <summary>
    /// This stub seeds the generator with 0 at load, so every run gives the same sequence until
    /// InitState is called, unlike Unity, which starts from a different seed on each run.
    /// </summary>
    static System.Random rng = new System.Random(0);

    public static void InitState(int seed) => rng = new System.Random(seed);
    /// <summary>Both ends included.</summary>
    public static float Range(float min, float max) => min + (max - min) * (rng.Next(0x1000001) / 16777216f);
    /// <summary>max left out.</summary>
    public static int Range(int min, int max) => rng.Next(min, max);
  }
}
