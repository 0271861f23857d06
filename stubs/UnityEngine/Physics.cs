// A stand-in for the engine: bodies, colliders, forces, ray casts and the physics step.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Force, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool freezeRotation, useGravity = true, isKinematic;
		// Forces added since the last step; the step applies them.
		internal Vector3 force, velocityChange;

		public Quaternion rotation { set { transform.rotation = value; } }

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) {
			if (mode == ForceMode.Force) this.force += force;
			else velocityChange += force;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Collision {
	}

	public static class Physics {
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision (Collider collider1, Collider collider2, bool ignore = true) {
			if (ignore) {
				ignored.Add((collider1, collider2));
				ignored.Add((collider2, collider1));
			} else {
				ignored.Remove((collider1, collider2));
				ignored.Remove((collider2, collider1));
			}
		}

		public static bool GetIgnoreCollision (Collider collider1, Collider collider2) { return ignored.Contains((collider1, collider2)); }

		// Hits an enabled box that the ray enters within maxDistance; a box the ray starts in is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) {
			foreach (GameObject o in GameObject.scene) {
				BoxCollider box = o.GetComponent<BoxCollider>();
				if (box == null || !box.enabled) continue;
				Quaternion turn = o.transform.rotation.inverse;
				Vector3 start = turn * (origin - o.transform.position), way = turn * direction.normalized, half = box.size / 2;
				float enter = float.MinValue, exit = float.MaxValue;
				bool Slab (float s, float d, float h) {
					if (d == 0) return Math.Abs(s) <= h;
					float a = (-h - s) / d, b = (h - s) / d;
					enter = Math.Max(enter, Math.Min(a, b));
					exit = Math.Min(exit, Math.Max(a, b));
					return true;
				}
				if (Slab(start.x, way.x, half.x) && Slab(start.y, way.y, half.y) && Slab(start.z, way.z, half.z)
					&& enter <= exit && enter > 0 && enter <= maxDistance) return true;
			}
			return false;
		}

		// Applies the forces added since the last step, adds gravity where used, and moves the bodies that are not kinematic.
		public static void Simulate (float step) {
			foreach (GameObject o in GameObject.scene) {
				Rigidbody body = o.rigidbody;
				if (body == null) continue;
				if (!body.isKinematic) {
					body.velocity += body.force / body.mass * step + body.velocityChange;
					if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * step;
					o.transform.position += body.velocity * step;
				}
				body.force = body.velocityChange = new Vector3();
			}
		}
	}
}
