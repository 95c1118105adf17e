// Stand-in for the Unity engine's value types and maths: Vector2, Vector3, Quaternion, Matrix4x4, Color, Rect,
// Bounds, Mathf, Random, LayerMask, Ray, RaycastHit. Quaternion and matrix work is handed to System.Numerics;
// Euler angles use Unity's ZXY order (left-handed, degrees).
using System;
using System.Collections.Generic;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public float sqrMagnitude => x * x + y * y;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) { x = v.X; y = v.Y; z = v.Z; }
		internal N.Vector3 n => new N.Vector3(x, y, z);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d * (maxDelta / m);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && v.x == x && v.y == y && v.z == z;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
		internal N.Quaternion n => new N.Quaternion(x, y, z, w);
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			N.Vector3 a = axis.n;
			return a.LengthSquared() < 1e-12f ? identity : new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(a), angle * Mathf.Deg2Rad));
		}
		// Unity's Euler: z about Z, then x about X, then y about Y (q = qy * qx * qz), which is System.Numerics' yaw/pitch/roll.
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public Vector3 eulerAngles
		{
			get
			{
				N.Quaternion q = N.Quaternion.Normalize(n);
				float r02 = 2 * (q.X * q.Z + q.W * q.Y), r12 = 2 * (q.Y * q.Z - q.W * q.X), r22 = 1 - 2 * (q.X * q.X + q.Y * q.Y);
				float r10 = 2 * (q.X * q.Y + q.W * q.Z), r11 = 1 - 2 * (q.X * q.X + q.Z * q.Z);
				float r00 = 1 - 2 * (q.Y * q.Y + q.Z * q.Z), r20 = 2 * (q.X * q.Z - q.W * q.Y);
				float ex = MathF.Asin(Math.Clamp(-r12, -1f, 1f)), ey, ez;
				if (MathF.Abs(r12) < 0.9999f) { ey = MathF.Atan2(r02, r22); ez = MathF.Atan2(r10, r11); }
				else { ey = MathF.Atan2(-r20, r00); ez = 0; }
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}
		static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 360f ? 0 : a; }
		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			// A zero forward vector returns identity silently; Unity also logs that the look
			// rotation viewing vector is zero.
			if (forward.n.LengthSquared() < 1e-12f) return identity;
			N.Vector3 z = N.Vector3.Normalize(forward.n), x = N.Vector3.Cross(up.n, z);
			if (x.LengthSquared() < 1e-12f) x = N.Vector3.Cross(MathF.Abs(z.X) < 0.9f ? N.Vector3.UnitX : N.Vector3.UnitY, z);
			x = N.Vector3.Normalize(x);
			N.Vector3 y = N.Vector3.Cross(z, x);
			var m = new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1);
			return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
		}
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.n, b.n, Mathf.Clamp(t, 0, 1)));
		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = MathF.Min(MathF.Abs(N.Quaternion.Dot(a.n, b.n)), 1f);
			return d > 0.999999f ? 0 : MathF.Acos(d) * 2 * Mathf.Rad2Deg;
		}
		internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(n));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, q.n));
		public static bool operator ==(Quaternion a, Quaternion b) => N.Quaternion.Dot(a.n, b.n) > 0.999999f;
		public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
		public override bool Equals(object o) => o is Quaternion q && q.x == x && q.y == y && q.z == z && q.w == w;
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}

	// Unity's matrices multiply column vectors (M * v); m holds the System.Numerics (row-vector) transpose.
	public struct Matrix4x4
	{
		internal N.Matrix4x4 m;
		internal Matrix4x4(N.Matrix4x4 m) { this.m = m; }
		internal Vector3 MultiplyPoint(Vector3 p) => new Vector3(N.Vector3.Transform(p.n, m));
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b.m * a.m);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color clear => new Color(0, 0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
		public static Color yellow => new Color(1, 0.921568632f, 0.0156862754f);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		internal Vector3 min => center - extents;
		internal Vector3 max => center + extents;
		public bool Intersects(Bounds o)
		{
			Vector3 a0 = min, a1 = max, b0 = o.min, b1 = o.max;
			return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Floor(float f) => MathF.Floor(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed gives the same sequence on every run and again after Host.Reset, unlike
		/// Unity.
		/// </summary>
		internal static System.Random rng = new System.Random(12345);
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Ignore Raycast", 2 } };
		public int value;
		public static int NameToLayer(string name)
		{
			// Unknown names are given new layer numbers here, starting at 8. With the two built-in
			// entries, Max(8, 2+6) gives 8, and the next unknown name gets 9. Unity answers -1 for
			// a layer that is not defined.
			if (!layers.TryGetValue(name, out int l)) layers[name] = l = Math.Max(8, layers.Count + 6);
			return l;
		}
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static implicit operator int(LayerMask m) => m.value;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}
}
