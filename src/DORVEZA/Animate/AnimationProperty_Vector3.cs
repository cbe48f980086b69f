/*
 * Lerps a Vector3 from startValue to endValue by progress, which Vector3.Lerp clamps to 0–1.
 */
using DORVEZA;
using DORVEZA.UI;

using UnityEngine;


namespace DORVEZA.Animate
{
	public class AnimationProperty_Vector3 : AnimationProperty<Vector3>
	{
		public AnimationProperty_Vector3()
		{
		}

		public override Vector3 GetValue(float progress01)
		{
			return Vector3.Lerp(startValue, endValue, progress01);
		}
	}
}
