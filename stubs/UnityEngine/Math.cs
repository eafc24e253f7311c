// Stand-in for the Unity engine's math and value types (Vector2/3, Quaternion, Color, Rect, Mathf, Random).
using System;

namespace UnityEngine
{
	public partial struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static bool operator ==(Vector2 a, Vector2 b) => ((Vector3)a - (Vector3)b).Small;
		public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
		public override bool Equals(object o) => o is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	public partial struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		internal bool Small => x * x + y * y + z * z < 1e-10f;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).Small;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
	}

	public partial struct Quaternion
	{
		// Nothing reads a rotation, so it holds no value.
		public static Quaternion identity => new Quaternion();
		/// <summary>
		/// The angles are ignored and a zero quaternion is returned; Unity returns the rotation
		/// they describe.
		/// </summary>
		public static Quaternion Euler(Vector3 e) => new Quaternion();
	}

	public partial struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color black => new Color(0f, 0f, 0f);
		public static Color white => new Color(1f, 1f, 1f);
		/// <summary>
		/// Sums the absolute channel differences against 1e-5; Unity compares the colours as
		/// Vector4s, by squared distance under 1e-10.
		/// </summary>
		public static bool operator ==(Color p, Color q) => Math.Abs(p.r - q.r) + Math.Abs(p.g - q.g) + Math.Abs(p.b - q.b) + Math.Abs(p.a - q.a) < 1e-5f;
		public static bool operator !=(Color p, Color q) => !(p == q);
	}

	public partial struct Rect
	{
		public float width, height;
		/// <summary>
		/// x and y are dropped; Unity's Rect keeps them as its position.
		/// </summary>
		public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
	}

	public static partial class Mathf
	{
		public static float Min(float a, float b) => Math.Min(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Round(float v) => (float)Math.Round(v);
	}

	public static partial class Random
	{
		static System.Random _r = new System.Random();
		public static void InitState(int seed) => _r = new System.Random(seed);
		public static float value => (float)_r.NextDouble();
	}
}
