/*
 * Stands in for the Unity engine: the value types the scripts use (Vector3, Quaternion, Color,
 * Rect, Bounds).
 */
using System;
using System.Globalization;

namespace UnityEngine {

	public struct Vector3 {

		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get {
				return new Vector3 (0f, 0f, 0f);
			}
		}

		public static Vector3 one {
			get {
				return new Vector3 (1f, 1f, 1f);
			}
		}

		public float sqrMagnitude {
			get {
				return x * x + y * y + z * z;
			}
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt ((a - b).sqrMagnitude);
		}

		public static float Dot (Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get {
				return new Quaternion (0f, 0f, 0f, 1f);
			}
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Cross (u, v) * 2f;
			return v + t * q.w + Cross (u, t);
		}

		static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// Turns from towards to by at most the given degrees.
		/// </summary>
		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
			float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			if (dot < 0f) {
				to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
				dot = -dot;
			}
			double half = Math.Acos (Math.Min (dot, 1f));
			double angle = half * 2.0 * 180.0 / Math.PI;
			if (angle <= maxDegreesDelta) {
				return to;
			}
			double t = maxDegreesDelta / angle;
			float a = (float)(Math.Sin ((1.0 - t) * half) / Math.Sin (half));
			float b = (float)(Math.Sin (t * half) / Math.Sin (half));
			return new Quaternion (a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}
	}

	public struct Color {

		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp (Color a, Color b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Rect {

		/// <summary>
		/// This stub holds only the size, unlike Unity's Rect, which also holds a position (x and
		/// y).
		/// </summary>
		public float width;
		public float height;
	}

	public struct Bounds {

		/// <summary>
		/// This stub holds only extents, unlike Unity's Bounds, which also holds a center and size.
		/// </summary>
		public Vector3 extents;
	}
}
