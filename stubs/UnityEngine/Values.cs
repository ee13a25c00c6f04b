// Stand-in for the Unity engine: value types (vectors, Quaternion, colors, Rect) and Mathf, Random.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// Quaternion stores only Euler angles and has no rotation math. Random draws from one
/// System.Random with no way to seed it, unlike Unity's Random.InitState.
/// </summary>
public struct Vector2 {

	public float x, y;

	public Vector2 (float x, float y) {
		this.x = x;
		this.y = y;
	}

	public static Vector2 zero => new(0, 0);
	public static Vector2 one => new(1, 1);

	public float sqrMagnitude => x * x + y * y;
	public float magnitude => MathF.Sqrt(sqrMagnitude);
	public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

	public static Vector2 operator + (Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
	public static Vector2 operator - (Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
	public static Vector2 operator - (Vector2 a) => new(-a.x, -a.y);
	public static Vector2 operator * (Vector2 a, float d) => new(a.x * d, a.y * d);
	public static Vector2 operator * (float d, Vector2 a) => new(a.x * d, a.y * d);
	public static Vector2 operator / (Vector2 a, float d) => new(a.x / d, a.y / d);
	public static bool operator == (Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator != (Vector2 a, Vector2 b) => !(a == b);

	public override bool Equals (object o) => o is Vector2 v && x == v.x && y == v.y;
	public override int GetHashCode () => HashCode.Combine(x, y);
	public override string ToString () => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);

	public static float Distance (Vector2 a, Vector2 b) => (a - b).magnitude;
	public static Vector2 Lerp (Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
}

public struct Vector3 {

	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3 (float x, float y) : this(x, y, 0) {}

	public static Vector3 zero => new(0, 0, 0);
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 up => new(0, 1, 0);

	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => MathF.Sqrt(sqrMagnitude);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

	public static Vector3 operator + (Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator - (Vector3 a) => new(-a.x, -a.y, -a.z);
	public static Vector3 operator * (Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator * (float d, Vector3 a) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator / (Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
	public static bool operator == (Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
	public static implicit operator Vector2 (Vector3 v) => new(v.x, v.y);
	public static implicit operator Vector3 (Vector2 v) => new(v.x, v.y, 0);

	public override bool Equals (object o) => o is Vector3 v && x == v.x && y == v.y && z == v.z;
	public override int GetHashCode () => HashCode.Combine(x, y, z);
	public override string ToString () => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

	public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

	public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
		var v = target - current;
		float m = v.magnitude;
		return m <= maxDistanceDelta || m == 0 ? target : current + v / m * maxDistanceDelta;
	}
}

// Keeps its Euler angles as given.
public struct Quaternion {

	Vector3 angles;

	public Vector3 eulerAngles { get => angles; set => angles = value; }

	public static Quaternion Euler (Vector3 euler) => new() { angles = euler };
}

public struct Color {

	public float r, g, b, a;

	public Color (float r, float g, float b, float a = 1) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static Color white => new(1, 1, 1);
	public static Color gray => new(0.5f, 0.5f, 0.5f);

	/// <summary>
	/// Channels are compared exactly here, whereas Unity's Color == allows a small tolerance.
	/// </summary>
	public static bool operator == (Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
	public static bool operator != (Color x, Color y) => !(x == y);

	public override bool Equals (object o) => o is Color c && this == c;
	public override int GetHashCode () => HashCode.Combine(r, g, b, a);
}

public struct Color32 {

	public byte r, g, b, a;

	public Color32 (byte r, byte g, byte b, byte a) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static implicit operator Color (Color32 c) => new(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	public static implicit operator Color32 (Color c) => new(B(c.r), B(c.g), B(c.b), B(c.a));

	static byte B (float f) => (byte)MathF.Round(Mathf.Clamp(f, 0, 1) * 255);
}

public struct Rect {

	public float x, y, width, height;

	public Rect (float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}

public static class Mathf {

	public static float Abs (float f) => Math.Abs(f);
	public static float Sign (float f) => f >= 0 ? 1 : -1;
	public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
	public static int Clamp (int value, int min, int max) => value < min ? min : value > max ? max : value;
}

public static class Random {

	static readonly System.Random random = new();

	// Both ends included.
	public static float Range (float min, float max) => min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);

	// max excluded.
	public static int Range (int min, int max) => min < max ? random.Next(min, max) : min;
}
