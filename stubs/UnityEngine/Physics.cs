// Stand-in for the engine's physics types: Rigidbody (slowed by its drag), colliders, Raycast and collision records, tested on axis-aligned bounds (no solver).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// Only the flag the host uses to keep a body's height; 0, the default, frees every axis.
	[Flags]
	public enum RigidbodyConstraints {
		FreezePositionY = 1
	}

	// An axis-aligned box in world space.
	public struct Bounds {
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.extents = size * 0.5f;
		}

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void SetMinMax(Vector3 min, Vector3 max) {
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public bool Intersects(Bounds other) {
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}
	}

	public struct JointSpring {
		public float spring;
		public float damper;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	// What OnCollisionEnter / OnCollisionExit receive: the other object of the pair.
	public class Collision {
		public Collider collider;
		public Rigidbody rigidbody;
		public GameObject gameObject;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
	}

	public class Rigidbody : Component {
		private Vector3 m_Velocity;
		private Vector3 m_AngularVelocity;
		private Vector3 m_Force;
		public float drag;
		public float mass = 1f;
		public Vector3 centerOfMass;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// Applied as velocity += force / mass * dt at the next physics step.
		public void AddForce(Vector3 force) {
			m_Force += force;
		}

		internal void Step(float dt) {
			Vector3 force = m_Force;
			m_Force = Vector3.zero;
			if (isKinematic) {
				return;
			}
			if (mass > 0f) {
				m_Velocity += force / mass * dt;
			}
			// Drag takes its share of the velocity each step.
			m_Velocity *= Mathf.Max(0f, 1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) {
				m_Velocity.y = 0f;
			}
			transform.position = transform.position + m_Velocity * dt;
		}

		// The enabled colliders that move with this body: on its object and on children without a Rigidbody of their own.
		internal List<Collider> OwnColliders(bool withTriggers) {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in GetComponentsInChildren<Collider>()) {
				if (c.enabled && !(c is WheelCollider) && (withTriggers || !c.isTrigger) && c.attachedRigidbody == this) {
					list.Add(c);
				}
			}
			return list;
		}

		// Sweeps the bounds of each of this body's solid colliders along direction; the nearest solid collider of another object met.
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length <= 0f) {
				return false;
			}
			Vector3 dir = direction / length;
			bool found = false;
			float best = distance;
			foreach (Collider mine in OwnColliders(false)) {
				Bounds a = mine.bounds;
				foreach (Collider other in Host.Live<Collider>()) {
					if (!Physics.Solid(other) || other.attachedRigidbody == this) {
						continue;
					}
					Bounds b = other.bounds;
					Bounds grown = new Bounds(b.center, b.size + a.size);
					float t;
					int axis;
					if (!Physics.RayBox(a.center, dir, grown, out t, out axis) || t > best) {
						continue;
					}
					found = true;
					best = t;
					Vector3 normal = Physics.FaceNormal(dir, axis);
					Bounds moved = new Bounds(a.center + dir * t, a.size);
					Vector3 lo = Physics.Max(moved.min, b.min);
					Vector3 hi = Physics.Min(moved.max, b.max);
					Vector3 point = (lo + hi) * 0.5f;
					point = Physics.SetAxis(point, axis, Physics.GetAxis(normal, axis) > 0f ? Physics.GetAxis(b.max, axis) : Physics.GetAxis(b.min, axis));
					hitInfo.point = point;
					hitInfo.normal = normal;
					hitInfo.distance = t;
				}
			}
			return found;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// The box in the object's local space; a plain collider is the unit box.
		internal virtual bool LocalBox(out Vector3 center, out Vector3 size) {
			center = Vector3.zero;
			size = Vector3.one;
			return true;
		}

		// World axis-aligned box around the local box's 8 corners.
		public Bounds bounds {
			get {
				Vector3 c, s;
				if (!LocalBox(out c, out s)) {
					return new Bounds(transform.position, Vector3.zero);
				}
				Vector3 h = s * 0.5f;
				Vector3 lo = Vector3.zero, hi = Vector3.zero;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
					Vector3 p = transform.TransformPoint(c + corner);
					lo = i == 0 ? p : Physics.Min(lo, p);
					hi = i == 0 ? p : Physics.Max(hi, p);
				}
				Bounds b = new Bounds();
				b.SetMinMax(lo, hi);
				return b;
			}
		}

		// The Rigidbody on this object or the nearest ancestor.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) {
						return rb;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		// Centred on the object.
		internal override bool LocalBox(out Vector3 center, out Vector3 size) {
			center = Vector3.zero;
			size = this.size;
			return true;
		}
	}

	// A wheel: its state is the host's to set; its bounds are empty and never overlap anything.
	public class WheelCollider : Collider {
		public bool isGrounded;
		public float suspensionDistance = 0.3f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;

		internal override bool LocalBox(out Vector3 center, out Vector3 size) {
			center = Vector3.zero;
			size = Vector3.zero;
			return false;
		}
	}

	public static class Physics {
		// The nearest solid collider whose bounds the ray enters within distance; a box holding the origin is skipped.
		// Nothing sets a layer, so every object is on layer 0: a mask without layer 0's bit hits nothing.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length <= 0f || (layerMask & 1) == 0) {
				return false;
			}
			Vector3 dir = direction / length;
			bool found = false;
			float best = distance;
			foreach (Collider c in Host.Live<Collider>()) {
				if (!Solid(c)) {
					continue;
				}
				float t;
				int axis;
				if (!RayBox(origin, dir, c.bounds, out t, out axis) || t > best) {
					continue;
				}
				found = true;
				best = t;
				hitInfo.point = origin + dir * t;
				hitInfo.normal = FaceNormal(dir, axis);
				hitInfo.distance = t;
			}
			return found;
		}

		// An enabled, non-trigger collider with bounds, on an active object.
		internal static bool Solid(Collider c) {
			return c != null && c.enabled && !c.isTrigger && !(c is WheelCollider) && c.gameObject.activeInHierarchy;
		}

		// Slab test: the distance t >= 0 at which the ray enters the box, and the axis of the face entered. False if the origin is inside.
		internal static bool RayBox(Vector3 origin, Vector3 dir, Bounds box, out float t, out int axis) {
			t = 0f;
			axis = -1;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			Vector3 lo = box.min, hi = box.max;
			for (int i = 0; i < 3; i++) {
				float o = GetAxis(origin, i), d = GetAxis(dir, i), a = GetAxis(lo, i), b = GetAxis(hi, i);
				if (d == 0f) {
					if (o < a || o > b) {
						return false;
					}
					continue;
				}
				float t1 = (a - o) / d, t2 = (b - o) / d;
				if (t1 > t2) {
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > enter) {
					enter = t1;
					axis = i;
				}
				if (t2 < exit) {
					exit = t2;
				}
			}
			if (axis < 0 || enter < 0f || enter > exit) {
				return false;
			}
			t = enter;
			return true;
		}

		internal static Vector3 FaceNormal(Vector3 dir, int axis) {
			return SetAxis(Vector3.zero, axis, GetAxis(dir, axis) > 0f ? -1f : 1f);
		}

		internal static Vector3 Min(Vector3 a, Vector3 b) {
			return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
		}

		internal static Vector3 Max(Vector3 a, Vector3 b) {
			return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));
		}

		internal static float GetAxis(Vector3 v, int axis) {
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		internal static Vector3 SetAxis(Vector3 v, int axis, float value) {
			if (axis == 0) {
				v.x = value;
			} else if (axis == 1) {
				v.y = value;
			} else {
				v.z = value;
			}
			return v;
		}
	}
}
