// A stand-in for the Unity engine, not Unity: the math types that the game's scripts use,
// on System.Numerics underneath.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }

		internal N.Vector3 ToNumerics() { return new N.Vector3(x, y, z); }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }

		N.Quaternion ToNumerics() { return new N.Quaternion(x, y, z, w); }

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// Degrees; turns about z, then x, then y, as Unity does
		public static Quaternion Euler(float x, float y, float z)
		{
			const float toRadians = (float)(Math.PI / 180);
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * toRadians, x * toRadians, z * toRadians));
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Lerp(a.ToNumerics(), b.ToNumerics(), Math.Clamp(t, 0, 1))); }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.ToNumerics())); }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.ToNumerics() * b.ToNumerics()); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics())); }

		internal N.Matrix4x4 ToMatrix() { return N.Matrix4x4.CreateFromQuaternion(ToNumerics()); }
	}

	public struct Matrix4x4
	{
		N.Matrix4x4 m;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return new Matrix4x4 { m = N.Matrix4x4.CreateScale(scale.ToNumerics()) * rotation.ToMatrix() * N.Matrix4x4.CreateTranslation(position.ToNumerics()) };
		}

		public Vector3 MultiplyPoint3x4(Vector3 point) { return Vector3.From(N.Vector3.Transform(point.ToNumerics(), m)); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}

		public bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		// Where the ray enters the box (slab test)
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }

		/// <summary>
		/// Prints whole numbers as (x, y, width x height), the form the screen command shows;
		/// Unity's Rect prints labelled x:, y:, width: and height: fields with two decimals.
		/// </summary>
		public override string ToString() { return string.Format("({0:0}, {1:0}, {2:0} x {3:0})", x, y, width, height); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// max left out; min when max <= min
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

		/// <summary>
		/// A seed makes the sequence repeatable, but System.Random gives different numbers from
		/// Unity's generator for the same seed.
		/// </summary>
		public static void InitState(int seed) { random = new System.Random(seed); }

		public static float value { get { return (float)random.NextDouble(); } }

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do p = new Vector2(value * 2 - 1, value * 2 - 1);
				while (p.x * p.x + p.y * p.y > 1);
				return p;
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do p = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
				while (p.sqrMagnitude > 1);
				return p;
			}
		}
	}
}
