// Stands in for the Unity engine: vectors, rotations, colours, Mathf and Random.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			return d < 1e-15f ? 0 : (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg);
		}

		internal Num.Vector3 N => new Num.Vector3(x, y, z);
		internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}

	/// <summary>Euler angles follow Unity's order: z, then x, then y.</summary>
	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		Num.Quaternion N => new Num.Quaternion(x, y, z, w);
		static Quaternion From(Num.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

		public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.N * b.N);
		public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.N, q.N));
		public static Quaternion Inverse(Quaternion q) => From(Num.Quaternion.Inverse(q.N));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(Num.Quaternion.Slerp(a.N, b.N, Mathf.Clamp01(t)));

		public static Quaternion Euler(float x, float y, float z) =>
			From(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

		public static Quaternion LookRotation(Vector3 forward)
		{
			if (forward.magnitude < 1e-5f) return identity;
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(Vector3.up, f);
			r = r.magnitude < 1e-5f ? new Vector3(1, 0, 0) : r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			var m = new Num.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
			return From(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(m)));
		}

		public Vector3 eulerAngles
		{
			get
			{
				float ex = (float)Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
				float ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color green => new Color(0, 1, 0);
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Abs(float f) => Math.Abs(f);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		/// <summary>
		/// Returns t - floor(t/length)*length with no clamp, while Unity also clamps the result to
		/// between 0 and length.
		/// </summary>
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			if (delta > 180) delta -= 360;
			return a + delta * Clamp01(t);
		}
		/// <summary>Halves go to the even number, as in Unity.</summary>
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		/// <summary>The int version excludes max.</summary>
		public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
		/// <summary>
		/// NextDouble stays below 1, so max is never returned here, while Unity's float Range
		/// includes both ends.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
