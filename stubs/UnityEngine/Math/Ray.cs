/* Stand-in for the Unity engine: UnityEngine.Ray, a half-line from an origin along a unit direction. */
using System;

namespace UnityEngine {
	public struct Ray {
		Vector3 start;
		Vector3 unitDirection;

		/* The direction is stored normalised. */
		public Ray(Vector3 origin, Vector3 direction) {
			start = origin;
			unitDirection = direction.normalized;
		}

		public Vector3 origin { get { return start; } set { start = value; } }
		public Vector3 direction { get { return unitDirection; } set { unitDirection = value.normalized; } }

		public Vector3 GetPoint(float distance) { return start + unitDirection * distance; }
	}
}
