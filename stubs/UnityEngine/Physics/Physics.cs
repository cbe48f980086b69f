/* Stand-in for the Unity engine: Physics (gravity, Raycast against the enabled box colliders of
 * active objects, nearest hit first, honouring the layer mask; IgnoreLayerCollision does nothing,
 * as nothing collides) and RaycastHit. */

namespace UnityEngine {

	public static class Physics {
		// Every layer but Ignore Raycast (layer 2).
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (GameObject go in Engine.LiveObjects()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				foreach (Component component in go.components) {
					if (!(component is Collider collider) || Object.IsNull(collider) || !collider.enabled) {
						continue;
					}
					if (collider.Intersect(ray, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance)) {
						found = true;
						hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = collider };
					}
				}
			}
			return found;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) {
		}
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }

		public Transform transform {
			get { return collider != null ? collider.transform : null; }
		}

		/// Only mesh colliders have triangles; the stand-in has none.
		public int triangleIndex {
			get { return -1; }
		}
	}
}
