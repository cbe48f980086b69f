/* Stand-in for the Unity engine: the 2D colliders (box and circle). Their world shape comes from the
 * transform (offset and size or radius scaled by lossyScale); OverlapPoint tests a point, and the
 * physics step sends OnTriggerEnter2D/OnTriggerExit2D when trigger shapes start or stop overlapping.
 * A Rigidbody2D marks the shapes on its object and below as a body, which a contact needs; the
 * game moves its bodies itself, so the stand-in does not simulate them. */
using System;

namespace UnityEngine {

	public class Collider2D : Behaviour {
		public Collider2D() {
			PhysicsWorld.Touch();
		}

		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; } = Vector2.zero;

		public virtual Bounds bounds {
			get { return new Bounds(WorldCenter, Vector3.zero); }
		}

		internal Vector3 WorldCenter {
			get { return transform.TransformPoint(offset); }
		}

		public virtual bool OverlapPoint(Vector2 point) {
			return false;
		}
	}

	public class Rigidbody2D : Component {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds {
			get {
				Bounds world = new Bounds(WorldCenter, Vector3.zero);
				Vector2 half = size * 0.5f;
				for (int i = 0; i < 4; i++) {
					Vector2 corner = new Vector2((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y);
					world.Encapsulate(transform.TransformPoint(offset + corner));
				}
				return world;
			}
		}

		// The point is taken into the box's local space, so rotation and scale count.
		public override bool OverlapPoint(Vector2 point) {
			Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			Vector2 half = size * 0.5f;
			return Mathf.Abs(local.x - offset.x) <= half.x && Mathf.Abs(local.y - offset.y) <= half.y;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;

		internal float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		public override Bounds bounds {
			get { return new Bounds(WorldCenter, new Vector3(2f * WorldRadius, 2f * WorldRadius, 0f)); }
		}

		public override bool OverlapPoint(Vector2 point) {
			return ((Vector2)WorldCenter - point).sqrMagnitude <= WorldRadius * WorldRadius;
		}
	}
}
