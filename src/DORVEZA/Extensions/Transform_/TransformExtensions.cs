/*
 * Transform extensions: set one coordinate of the position, local by default or in world space,
 * and set a uniform local scale.
 */
using UnityEngine;

namespace DORVEZA.Extensions.Transform_ {
	public static class TransformExtensions {
		public static void SetX(this Transform transform, float x, bool worldSpace = false) {
			Vector3 position = worldSpace ? transform.position : transform.localPosition;
			position.x = x;
			SetPosition(transform, position, worldSpace);
		}

		public static void SetY(this Transform transform, float y, bool worldSpace = false) {
			Vector3 position = worldSpace ? transform.position : transform.localPosition;
			position.y = y;
			SetPosition(transform, position, worldSpace);
		}

		public static void SetZ(this Transform transform, float z, bool worldSpace = false) {
			Vector3 position = worldSpace ? transform.position : transform.localPosition;
			position.z = z;
			SetPosition(transform, position, worldSpace);
		}

		/// Sets the local scale to scale on every axis.
		public static void SetScale(this Transform transform, float scale) {
			transform.localScale = new Vector3(scale, scale, scale);
		}

		static void SetPosition(Transform transform, Vector3 position, bool worldSpace) {
			if (worldSpace) {
				transform.position = position;
			} else {
				transform.localPosition = position;
			}
		}
	}
}
