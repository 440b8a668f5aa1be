// Stand-in for the engine's physics step: bodies are slowed by their drag and move by their velocity, trigger overlaps send OnTriggerEnter / Exit, and the host sends collisions.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public static partial class Host {

		// A body collider overlapping a trigger collider, as last seen.
		class TriggerPair {
			public Rigidbody body;
			public Collider bodyCollider;
			public Collider trigger;
		}

		class PairComparer : IEqualityComparer<(Collider, Collider)> {
			public bool Equals((Collider, Collider) a, (Collider, Collider) b) {
				return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
			}

			public int GetHashCode((Collider, Collider) p) {
				return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
			}
		}

		static Dictionary<(Collider, Collider), TriggerPair> triggerPairs = new Dictionary<(Collider, Collider), TriggerPair>(new PairComparer());

		static partial void ResetPhysics() {
			triggerPairs.Clear();
		}

		static partial void FixedStepPhysics(float dt) {
			List<Rigidbody> bodies = new List<Rigidbody>(Live<Rigidbody>());
			foreach (Rigidbody rb in bodies) {
				if (rb) {
					rb.Step(dt);
				}
			}
			UpdateTriggers(bodies);
		}

		static void UpdateTriggers(List<Rigidbody> bodies) {
			List<Collider> triggers = new List<Collider>();
			foreach (Collider c in Live<Collider>()) {
				if (c.enabled && c.isTrigger && !(c is WheelCollider)) {
					triggers.Add(c);
				}
			}
			Dictionary<(Collider, Collider), TriggerPair> now = new Dictionary<(Collider, Collider), TriggerPair>(new PairComparer());
			List<TriggerPair> entered = new List<TriggerPair>();
			foreach (Rigidbody rb in bodies) {
				if (!rb) {
					continue;
				}
				foreach (Collider mine in rb.OwnColliders(true)) {
					Bounds a = mine.bounds;
					foreach (Collider trigger in triggers) {
						if (ReferenceEquals(trigger, mine) || trigger.attachedRigidbody == rb || !a.Intersects(trigger.bounds)) {
							continue;
						}
						if (now.ContainsKey((mine, trigger)) || now.ContainsKey((trigger, mine))) {
							continue;
						}
						TriggerPair pair;
						if (!triggerPairs.TryGetValue((mine, trigger), out pair) && !triggerPairs.TryGetValue((trigger, mine), out pair)) {
							pair = new TriggerPair { body = rb, bodyCollider = mine, trigger = trigger };
							entered.Add(pair);
						}
						now[(pair.bodyCollider, pair.trigger)] = pair;
					}
				}
			}
			List<TriggerPair> exited = new List<TriggerPair>();
			foreach (KeyValuePair<(Collider, Collider), TriggerPair> old in triggerPairs) {
				if (!now.ContainsKey(old.Key) && PairAlive(old.Value)) {
					exited.Add(old.Value);
				}
			}
			triggerPairs = now;
			foreach (TriggerPair pair in exited) {
				SendTrigger(pair, "OnTriggerExit");
			}
			foreach (TriggerPair pair in entered) {
				if (PairAlive(pair)) {
					SendTrigger(pair, "OnTriggerEnter");
				}
			}
		}

		// False once either collider or the body is destroyed, disabled or inactive: such a pair is dropped with no message.
		static bool PairAlive(TriggerPair pair) {
			return pair.body && pair.body.gameObject.activeInHierarchy
				&& pair.bodyCollider && pair.bodyCollider.enabled && pair.bodyCollider.gameObject.activeInHierarchy
				&& pair.trigger && pair.trigger.enabled && pair.trigger.gameObject.activeInHierarchy;
		}

		// The trigger's side gets the body's collider, the body's side gets the trigger collider.
		static void SendTrigger(TriggerPair pair, string message) {
			List<GameObject> triggerSide = new List<GameObject>();
			triggerSide.Add(pair.trigger.gameObject);
			Rigidbody owner = pair.trigger.attachedRigidbody;
			if (owner && owner.gameObject != pair.trigger.gameObject) {
				triggerSide.Add(owner.gameObject);
			}
			List<GameObject> bodySide = new List<GameObject>();
			bodySide.Add(pair.body.gameObject);
			if (pair.bodyCollider.gameObject != pair.body.gameObject) {
				bodySide.Add(pair.bodyCollider.gameObject);
			}
			foreach (GameObject go in triggerSide) {
				if (go) {
					go.SendMessage(message, pair.bodyCollider);
				}
			}
			foreach (GameObject go in bodySide) {
				if (go) {
					go.SendMessage(message, pair.trigger);
				}
			}
		}

		// Sends OnCollisionEnter to a and to b, each with a Collision describing the other; b gets the relative velocity negated.
		public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity) {
			SendCollision(a, b, relativeVelocity, "OnCollisionEnter");
		}

		// Sends OnCollisionExit to a and to b, each with a Collision describing the other.
		public static void Separate(GameObject a, GameObject b) {
			SendCollision(a, b, Vector3.zero, "OnCollisionExit");
		}

		static void SendCollision(GameObject a, GameObject b, Vector3 relativeVelocity, string message) {
			Collider ca = ColliderOf(a), cb = ColliderOf(b);
			Vector3 point, normal;
			Contact(a, ca, b, cb, out point, out normal);
			Collision forA = MakeCollision(b, cb, point, normal, relativeVelocity);
			Collision forB = MakeCollision(a, ca, point, -normal, -relativeVelocity);
			a.SendMessage(message, forA);
			b.SendMessage(message, forB);
		}

		static Collider ColliderOf(GameObject go) {
			Collider c = go.GetComponent<Collider>();
			return c != null ? c : go.GetComponentInChildren<Collider>();
		}

		static Collision MakeCollision(GameObject other, Collider otherCollider, Vector3 point, Vector3 normal, Vector3 relativeVelocity) {
			Collision c = new Collision();
			c.gameObject = other;
			c.collider = otherCollider;
			Rigidbody rb = other.GetComponent<Rigidbody>();
			c.rigidbody = rb != null ? rb : (otherCollider != null ? otherCollider.attachedRigidbody : null);
			c.relativeVelocity = relativeVelocity;
			ContactPoint contact = new ContactPoint();
			contact.point = point;
			contact.normal = normal;
			c.contacts = new ContactPoint[] { contact };
			return c;
		}

		// The contact between a and b: with two boxes, the middle of where they meet and the normal of least
		// penetration; otherwise the midpoint of the positions. The normal points from b toward a.
		static void Contact(GameObject a, Collider ca, GameObject b, Collider cb, out Vector3 point, out Vector3 normal) {
			Vector3 pa = a.transform.position, pb = b.transform.position;
			normal = (pa - pb).normalized;
			point = (pa + pb) * 0.5f;
			if (ca != null && cb != null && !(ca is WheelCollider) && !(cb is WheelCollider)) {
				Bounds ba = ca.bounds, bb = cb.bounds;
				Vector3 lo = Physics.Max(ba.min, bb.min), hi = Physics.Min(ba.max, bb.max);
				point = (lo + hi) * 0.5f;
				int axis = 0;
				float least = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					float depth = Physics.GetAxis(hi, i) - Physics.GetAxis(lo, i);
					if (depth < least) {
						least = depth;
						axis = i;
					}
				}
				float side = Physics.GetAxis(ba.center, axis) - Physics.GetAxis(bb.center, axis);
				if (side != 0f) {
					normal = Physics.SetAxis(Vector3.zero, axis, side > 0f ? 1f : -1f);
				}
			}
			if (normal.sqrMagnitude == 0f) {
				normal = Vector3.up;
			}
		}
	}
}
