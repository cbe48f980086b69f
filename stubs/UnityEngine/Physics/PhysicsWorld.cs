/* Stand-in for the Unity engine: the physics step. After each fixed step's FixedUpdate it moves
 * every live Rigidbody, then finds which pairs of enabled 2D colliders (at least one
 * a trigger, and one of the two with a Rigidbody2D on its object or a parent) overlap and sends
 * OnTriggerEnter2D / OnTriggerExit2D to every script on both objects when a pair starts / stops
 * overlapping. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	internal static class PhysicsWorld {
		static readonly List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

		static PhysicsWorld() {
			Engine.FixedStep += Step;
			Engine.Resetting += touching.Clear;
		}

		// Runs the static constructor (once).
		internal static void Touch() {
		}

		static void Step() {
			GameObject[] live = Engine.LiveObjects().Where(go => go.activeInHierarchy).ToArray();
			foreach (GameObject go in live) {
				foreach (Component component in go.components.ToArray()) {
					if (component is Rigidbody body && !Object.IsNull(body)) {
						body.Step(Time.fixedDeltaTime);
					}
				}
			}
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in live) {
				colliders.AddRange(go.components.OfType<Collider2D>().Where(c => !Object.IsNull(c) && c.enabled));
			}
			List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Overlap(a, b)) {
						now.Add(Ordered(a, b));
					}
				}
			}
			(Collider2D, Collider2D)[] ended = touching.Where(p => !now.Contains(p)).ToArray();
			(Collider2D, Collider2D)[] started = now.Where(p => !touching.Contains(p)).ToArray();
			touching.Clear();
			touching.AddRange(now);
			foreach ((Collider2D a, Collider2D b) in ended) {
				Notify(a, b, "OnTriggerExit2D");
			}
			foreach ((Collider2D a, Collider2D b) in started) {
				Notify(a, b, "OnTriggerEnter2D");
			}
		}

		static bool HasBody(Collider2D collider) {
			return collider.GetComponentInParent<Rigidbody2D>() != null;
		}

		static (Collider2D, Collider2D) Ordered(Collider2D a, Collider2D b) {
			return a.instanceId < b.instanceId ? (a, b) : (b, a);
		}

		static void Notify(Collider2D a, Collider2D b, string message) {
			Send(a, b, message);
			Send(b, a, message);
		}

		// Every script on the collider's object hears about the other collider.
		static void Send(Collider2D self, Collider2D other, string message) {
			GameObject go = self.gameObject;
			if (go == null || Object.IsNull(go)) {
				return;
			}
			foreach (Component component in go.components.ToArray()) {
				if (component is MonoBehaviour mb && !Object.IsNull(mb)) {
					Messages.Send(mb, message, other);
				}
			}
		}

		static bool Overlap(Collider2D a, Collider2D b) {
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) {
				float r = ca.WorldRadius + cb.WorldRadius;
				return ((Vector2)ca.WorldCenter - (Vector2)cb.WorldCenter).sqrMagnitude <= r * r;
			}
			CircleCollider2D circle = a as CircleCollider2D ?? b as CircleCollider2D;
			if (circle != null) {
				Collider2D box = circle == a ? b : a;
				Bounds bounds = box.bounds;
				Vector2 c = circle.WorldCenter;
				Vector2 nearest = new Vector2(Mathf.Clamp(c.x, bounds.min.x, bounds.max.x), Mathf.Clamp(c.y, bounds.min.y, bounds.max.y));
				return (c - nearest).sqrMagnitude <= circle.WorldRadius * circle.WorldRadius;
			}
			Bounds ab = a.bounds, bb = b.bounds;
			return ab.min.x <= bb.max.x && ab.max.x >= bb.min.x && ab.min.y <= bb.max.y && ab.max.y >= bb.min.y;
		}
	}
}
