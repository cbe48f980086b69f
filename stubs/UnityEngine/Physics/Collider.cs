/* Stand-in for the Unity engine: the 3D colliders. A box keeps its shape in local space; Physics.Raycast
 * tests rays against its axis-aligned world bounds. There is no collision response. */
using System;

namespace UnityEngine {

	public class Collider : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		/// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (!Object.IsNull(body)) {
						return body;
					}
				}
				return null;
			}
		}

		// Distance along the ray to where it enters the shape.
		internal virtual bool Intersect(Ray ray, out float distance) {
			distance = 0f;
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		Bounds WorldBounds {
			get {
				Vector3 half = size * 0.5f;
				Bounds world = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++) {
					Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					world.Encapsulate(transform.TransformPoint(center + corner));
				}
				return world;
			}
		}

		// Slab test on the world bounds; a ray that starts inside does not hit.
		internal override bool Intersect(Ray ray, out float distance) {
			Bounds box = WorldBounds;
			Vector3 lo = box.min, hi = box.max, o = ray.origin, d = ray.direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0f;
			for (int axis = 0; axis < 3; axis++) {
				if (Mathf.Abs(d[axis]) < 1e-9f) {
					if (o[axis] < lo[axis] || o[axis] > hi[axis]) {
						return false;
					}
					continue;
				}
				float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
				if (t1 > t2) {
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				near = Mathf.Max(near, t1);
				far = Mathf.Min(far, t2);
			}
			if (near > far || near < 0f) {
				return false;
			}
			distance = near;
			return true;
		}
	}
}
