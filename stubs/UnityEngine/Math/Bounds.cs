/* Stand-in for the Unity engine: UnityEngine.Bounds, an axis-aligned bounding box (centre and extents). */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Bounds {
		Vector3 centre;
		Vector3 halfSize;

		public Bounds(Vector3 center, Vector3 size) {
			centre = center;
			halfSize = size * 0.5f;
		}

		public Vector3 min {
			get { return centre - halfSize; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max {
			get { return centre + halfSize; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max) {
			halfSize = (max - min) * 0.5f;
			centre = min + halfSize;
		}

		/* Grows the box to include point. */
		public void Encapsulate(Vector3 point) {
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}
	}
}
