/* Stand-in for the Unity engine: Physics (gravity, Raycast against the enabled box and sphere
 * colliders of active objects, nearest hit first, honouring the layer mask; IgnoreLayerCollision is
 * only recorded, as nothing collides) and RaycastHit. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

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
					if (collider.Intersect(ray, out float distance, out Vector3 normal) && distance <= maxDistance && (!found || distance < hitInfo.distance)) {
						found = true;
						hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = collider };
					}
				}
			}
			return found;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) {
			IgnoreLayerCollision(layer1, layer2, true);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) {
				ignoredLayers.Add(key);
			} else {
				ignoredLayers.Remove(key);
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) {
			return ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		internal static void Reset() {
			ignoredLayers.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}
	}

	public struct RaycastHit {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }

		public Transform transform {
			get { return collider != null ? collider.transform : null; }
		}

		public Rigidbody rigidbody {
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		/// Only mesh colliders have triangles; the stand-in has none.
		public int triangleIndex {
			get { return -1; }
		}
	}
}
