// Stand-in for the Unity engine's math types (UnityEngine).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public override bool Equals(object o) => o is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Angle(Vector3 from, Vector3 to)
		{
			double d = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1E-15) return 0;
			return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * (180 / Math.PI));
		}
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			if (m <= maxDistanceDelta || m == 0) return target;
			return current + d / m * maxDistanceDelta;
		}
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v' = v + 2w(u x v) + 2u x (u x v), u = (x,y,z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
		public override bool Equals(object o) => o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360, s = Math.Sin(h);
			return new Quaternion((float)(n.x * s), (float)(n.y * s), (float)(n.z * s), (float)Math.Cos(h));
		}
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion Euler(float x, float y, float z)
		{
			double k = Math.PI / 360;
			double hx = x * k, hy = y * k, hz = z * k;
			var qx = new Quaternion((float)Math.Sin(hx), 0, 0, (float)Math.Cos(hx));
			var qy = new Quaternion(0, (float)Math.Sin(hy), 0, (float)Math.Cos(hy));
			var qz = new Quaternion(0, 0, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}
		public Vector3 eulerAngles
		{
			get
			{
				// rotation matrix of qy*qx*qz: m12 = -sin x, (m02, m22) ~ y, (m10, m11) ~ z
				double X = x, Y = y, Z = z, W = w, r = 180 / Math.PI, ex, ey, ez;
				double m12 = 2 * (Y * Z - W * X);
				if (Math.Abs(m12) > 0.999999)
				{
					ex = m12 > 0 ? -90 : 90; ez = 0;
					ey = Math.Atan2(-2 * (X * Z - W * Y), 1 - 2 * (Y * Y + Z * Z)) * r;
				}
				else
				{
					ex = Math.Asin(-m12) * r;
					ey = Math.Atan2(2 * (X * Z + W * Y), 1 - 2 * (X * X + Y * Y)) * r;
					ez = Math.Atan2(2 * (X * Y + W * Z), 1 - 2 * (X * X + Z * Z)) * r;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}
		static float Wrap(double a) { a %= 360; if (a < 0) a += 360; float f = (float)a + 0f; return f >= 360f ? 0 : f; }
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
		public static Color clear => new Color(0, 0, 0, 0);
		public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
		public static Color operator *(Color a, float d) => new Color(a.r * d, a.g * d, a.b * d, a.a * d);
		public override bool Equals(object o) => o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		/// <summary>
		/// This seeds System.Random, so a given seed repeats its own sequence but not the numbers
		/// Unity gives for that seed.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>
		/// This never returns 1, while Unity documents Random.value as including both 0 and 1.
		/// </summary>
		public static float value { get { float v = (float)rng.NextDouble(); return v < 1f ? v : 0.99999994f; } }
		public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> k = new List<Keyframe>();
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys { get => k.ToArray(); set { k = new List<Keyframe>(value ?? new Keyframe[0]); k.Sort((a, b) => a.time.CompareTo(b.time)); } }
		/// <summary>
		/// This interpolates linearly between neighbouring keys and ignores tangents, which
		/// Keyframe here lacks, while Unity evaluates a Hermite curve from each key's tangents. The
		/// two agree for curves built by Linear. For example, keys (0,0) and (2,4) give 0 + 4 * 1.5
		/// / 2 = 3 at t = 1.5.
		/// </summary>
		public float Evaluate(float t)
		{
			if (k.Count == 0) return 0;
			if (t <= k[0].time) return k[0].value;
			if (t >= k[k.Count - 1].time) return k[k.Count - 1].value;
			int i = 1;
			while (k[i].time < t) i++;
			Keyframe a = k[i - 1], b = k[i];
			return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
	}

	/// <summary>
	/// This holds no value here, unlike Unity's LayerMask, which wraps an int of layer bits and
	/// converts to and from it.
	/// </summary>
	public struct LayerMask { }
}
