// Stand-in for the Unity engine: value types (vectors, colors, rects, matrices), Mathf and UnityScript's Array.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
	public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) : this(x, y, 0) {}
	public static Vector3 zero { get { return new Vector3(); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { return Normalize(this); } }
	public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
}

/// <summary>
/// Only identity is defined here; Unity's Quaternion also has Euler angles, multiplication and the
/// rest.
/// </summary>
public struct Quaternion {
	public float x, y, z, w;
	public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) {}
	public static Color white { get { return new Color(1, 1, 1); } }
	public static Color black { get { return new Color(0, 0, 0); } }
	public static Color clear { get { return new Color(0, 0, 0, 0); } }
	public static Color Lerp(Color a, Color b, float t)
	{
		t = Mathf.Clamp(t, 0, 1);
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
	public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	public bool Contains(Vector3 p) { return Contains((Vector2)p); }
}

public struct Resolution {
	public int width, height;
}

[System.Runtime.CompilerServices.InlineArray(16)]
internal struct Floats16 { float e; }

public struct Matrix4x4 {
	Floats16 m;
	// The z rotation in degrees that RotateAroundPivot put in, kept so Engine.Screen can report it.
	internal float angle;
	public float this[int row, int column] { get { return m[row * 4 + column]; } set { m[row * 4 + column] = value; } }
	public static Matrix4x4 identity { get { return Scale(Vector3.one); } }
	public static Matrix4x4 Scale(Vector3 s)
	{
		Matrix4x4 r = new Matrix4x4();
		r[0, 0] = s.x; r[1, 1] = s.y; r[2, 2] = s.z; r[3, 3] = 1;
		return r;
	}
	// Rotations other than identity do not exist in the stand-in, so q is not used.
	public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s)
	{
		Matrix4x4 r = Scale(s);
		r[0, 3] = p.x; r[1, 3] = p.y; r[2, 3] = p.z;
		return r;
	}
	/// <summary>
	/// RotateZ and the angle field exist only in this stub, not in Unity; the product adds the two
	/// angles, which matches the matrix only when each side is a z rotation or carries no angle.
	/// </summary>
	internal static Matrix4x4 RotateZ(float degrees)
	{
		double a = degrees * Math.PI / 180;
		Matrix4x4 r = identity;
		r[0, 0] = r[1, 1] = (float)Math.Cos(a);
		r[1, 0] = (float)Math.Sin(a);
		r[0, 1] = -r[1, 0];
		r.angle = degrees;
		return r;
	}
	public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
	{
		Matrix4x4 r = new Matrix4x4();
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++)
				for (int k = 0; k < 4; k++)
					r[i, j] += a[i, k] * b[k, j];
		r.angle = a.angle + b.angle;
		return r;
	}
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Infinity = float.PositiveInfinity;
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Log10(float f) { return (float)Math.Log10(f); }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }

	// A critically damped spring toward target, stepped by Time.deltaTime.
	public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
	{
		float dt = Time.deltaTime;
		float omega = 2 / Max(0.0001f, smoothTime);
		float x = omega * dt;
		float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = current - target;
		float temp = (velocity + omega * change) * dt;
		velocity = (velocity - omega * temp) * decay;
		float result = target + (change + temp) * decay;
		if (dt > 0 && (target > current) == (result > target)) {
			velocity = 0;
			return target;
		}
		return result;
	}
}

}

namespace UnityScript.Lang {

public class Array {
	List<object> items = new List<object>();
	public int length { get { return items.Count; } }
	public object this[int i] { get { return items[i]; } }
	public object Pop() { object o = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return o; }
	public void Unshift(object o) { items.Insert(0, o); }
}

}

namespace Boo.Lang.Runtime {

internal class RuntimeServices {}

}
