// A plain stand-in for the Unity engine, not the engine: vectors, rotations and the arithmetic
// helpers that the game's scripts call, doing the real arithmetic.
using System;
using System.Globalization;

namespace UnityEngine
{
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

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a)
		{
			return new Vector3(-a.x, -a.y, -a.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0, 0, 0, 1); }
		}

		/// <summary>Angles in degrees, applied in Unity's order: about z, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return About(y, 0, 1, 0) * About(x, 1, 0, 0) * About(z, 0, 0, 1);
		}

		static Quaternion About(float degrees, float axisX, float axisY, float axisZ)
		{
			double half = degrees * Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public Quaternion normalized
		{
			get
			{
				float length = (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z + this.w * this.w);
				return new Quaternion(this.x / length, this.y / length, this.z / length, this.w / length);
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			Quaternion turned = rotation * new Quaternion(point.x, point.y, point.z, 0) * Inverse(rotation);
			return new Vector3(turned.x, turned.y, turned.z);
		}

		/// <summary>The Euler angles, each in 0..360, that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				// Entries of the rotation matrix Ry * Rx * Rz.
				float m12 = 2 * (this.y * this.z - this.w * this.x);
				double pitch = Math.Asin(Math.Clamp(-m12, -1, 1));
				double yaw;
				double roll = 0;
				if (Math.Abs(m12) < 0.9999F)
				{
					yaw = Math.Atan2(2 * (this.x * this.z + this.w * this.y), 1 - 2 * (this.x * this.x + this.y * this.y));
					roll = Math.Atan2(2 * (this.x * this.y + this.w * this.z), 1 - 2 * (this.x * this.x + this.z * this.z));
				}
				else
				{
					yaw = Math.Atan2(-2 * (this.x * this.z - this.w * this.y), 1 - 2 * (this.y * this.y + this.z * this.z));
				}
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}

		static float Degrees(double radians)
		{
			double degrees = radians * 180 / Math.PI;
			return (float)(degrees < 0 ? degrees + 360 : degrees);
		}
	}

	public static class Mathf
	{
		/// <summary>Halves round to even, as Unity's does.</summary>
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		/// <summary>t is clamped to 0..1.</summary>
		public static float Lerp(float a, float b, float t)
		{
			// (Math.cs) Returns (0, 0, 0) in this stub when every component is 0: it does not
			// check and avoid the divide by zero, while Unity's normalization returns the identity
			// rotation for a near-zero length.
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>min to max - 1: the top is never returned.</summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// (Math.cs) In this stub max itself is never returned, because NextDouble stays below
			// 1. Unity's float Range can return max.
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
