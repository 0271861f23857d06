// A stand-in for the engine: vectors, quaternions, rays and planes, as the scripts call them.
using System;
using System.Globalization;

namespace UnityEngine {
	/// <summary>
	/// Unlike Unity's Vector3, this stub defines no == and no Equals of its own, so only the
	/// default field-by-field struct comparison is left. Unity's == counts vectors within about
	/// 1e-5 as equal.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		// Too short a vector has no direction and gives zero.
		public Vector3 normalized { get { float m = magnitude; return m < 1e-5f ? new Vector3() : this / m; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		internal static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	/// <summary>
	/// This stub also defines no ==, where Unity's Quaternion == counts two rotations as equal when
	/// their dot product is near 1.
	/// </summary>
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		// The opposite turn, for a unit quaternion.
		internal Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2;
			return v + t * q.w + Vector3.Cross(axis, t);
		}

		// Turns +z onto forward, keeping +y up: a yaw about y after a pitch about x. A zero forward gives identity.
		public static Quaternion LookRotation (Vector3 forward) {
			forward = forward.normalized;
			if (forward.magnitude == 0) return identity;
			double yaw = Math.Atan2(forward.x, forward.z) / 2, pitch = -Math.Asin(forward.y) / 2;
			return new Quaternion(0, (float)Math.Sin(yaw), 0, (float)Math.Cos(yaw)) * new Quaternion((float)Math.Sin(pitch), 0, 0, (float)Math.Cos(pitch));
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos(Math.Min(dot * sign, 1)), sin = Math.Sin(angle);
			float wa = sin < 1e-4 ? 1 - t : (float)(Math.Sin((1 - t) * angle) / sin);
			float wb = (sin < 1e-4 ? t : (float)(Math.Sin(t * angle) / sin)) * sign;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Sqrt (float f) { return (float)Math.Sqrt(f); }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint (float distance) { return origin + direction * distance; }
	}

	public struct Plane {
		Vector3 normal, point;

		public Plane (Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; point = inPoint; }

		// False when the ray runs parallel to the plane or points away from it.
		public bool Raycast (Ray ray, out float enter) {
			float along = Vector3.Dot(ray.direction, normal);
			enter = along == 0 ? 0 : Vector3.Dot(point - ray.origin, normal) / along;
			return enter > 0;
		}
	}
}
