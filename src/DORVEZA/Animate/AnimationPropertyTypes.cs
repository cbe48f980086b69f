/*
 * Lists the value types an animation can drive: colour, two vectors and a quaternion.
 */
using UnityEngine;

namespace DORVEZA.Animate
{
	public enum AnimationPropertyTypes
	{
		Color,
		Vector2,
		Vector3,
		Quaternion
	}
}
