// Stand-in for the Unity engine (UnityEngine), which is the host and is not served here: its
// value types, maths, random numbers, input, time and log, with only the members that src/ and
// the host example call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator -(Vector2 a)
		{
			return new Vector2(-a.x, -a.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}
	}

	/// <summary>
	/// Keeps the Euler angles it is given, in degrees.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1;
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 1f / Deg2Rad;

		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}

		public static int Abs(int value)
		{
			return Math.Abs(value);
		}

		public static float Sign(float f)
		{
			return f >= 0 ? 1 : -1;
		}

		public static bool Approximately(float a, float b)
		{
			// Near zero this allows a difference of 1e-6, where Unity allows only about eight
			// times float.Epsilon, so tiny values that Unity tells apart count as equal here.
			return Math.Abs(a - b) <= 1e-6f * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b)));
		}

		public static float Clamp01(float value)
		{
			return Math.Clamp(value, 0, 1);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float Floor(float f)
		{
			return MathF.Floor(f);
		}

		public static float Pow(float f, float p)
		{
			return MathF.Pow(f, p);
		}

		public static float Sin(float f)
		{
			return MathF.Sin(f);
		}

		public static float Cos(float f)
		{
			return MathF.Cos(f);
		}

		public static float Atan2(float y, float x)
		{
			return MathF.Atan2(y, x);
		}
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		/// <summary>
		/// A number in [0, 1).
		/// </summary>
		public static float value
		{
			// Unity's Random.value can also return 1; this stub never does.
			get { return source.NextSingle(); }
		}

		/// <summary>
		/// min is inclusive and max exclusive.
		/// </summary>
		public static int Range(int min, int max)
		{
			return source.Next(min, max);
		}

		public static void InitState(int seed)
		{
			source = new System.Random(seed);
		}
	}

	public static class Input
	{
		internal static string[] down = new string[0];

		/// <summary>
		/// True only in the frame that the key went down.
		/// </summary>
		public static bool GetKeyDown(string name)
		{
			// An unknown key name gives false here; Unity throws an ArgumentException.
			return System.Array.IndexOf(down, name) >= 0;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}
}
