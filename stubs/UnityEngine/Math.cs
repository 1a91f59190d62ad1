// Stand-in for the Unity engine's math types (UnityEngine): vectors, a 2D rotation, colours, Mathf and Random,
// with only the members the game's scripts and the host call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var toTarget = target - current;
			float distance = toTarget.magnitude;
			return distance <= maxDistanceDelta || distance == 0 ? target : current + toTarget * (maxDistanceDelta / distance);
		}

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	// A rotation about z, the only axis a 2D game turns on.
	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity => Euler(0, 0, 0);
		public Vector3 eulerAngles => new Vector3(0, 0, ((float)(Math.Atan2(z, w) * 360 / Math.PI) + 360) % 360);

		/// <summary>
		/// Euler uses only z, and FromToRotation only the x and y of its directions, unlike Unity,
		/// where both work on all three axes.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			double half = z * Math.PI / 360;
			return new Quaternion { z = (float)Math.Sin(half), w = (float)Math.Cos(half) };
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) =>
			Euler(0, 0, (float)((Math.Atan2(toDirection.y, toDirection.x) - Math.Atan2(fromDirection.y, fromDirection.x)) * 180 / Math.PI));
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public static class Mathf
	{
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Floor(float f) => MathF.Floor(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);

		// Goes from 0 up to length and back, again and again.
		public static float PingPong(float t, float length)
		{
			// A negative t gives a result below zero here, unlike Unity, which first wraps t into
			// 0 to twice length.
			float r = t % (length * 2);
			return length - Math.Abs(r - length);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) => random = new System.Random(seed);

		// The max is excluded.
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// max is never returned here, unlike Unity's float Range, which includes it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
