/*
 * Lerps a rotation from startValue to endValue; Quaternion.Lerp clamps progress and normalizes the
 * result.
 */
using DORVEZA;
using DORVEZA.UI;

using UnityEngine;


namespace DORVEZA.Animate
{
	public class AnimationProperty_Quaternion : AnimationProperty<Quaternion>
	{
		public AnimationProperty_Quaternion()
		{
		}

		public override Quaternion GetValue(float progress01)
		{
			return Quaternion.Lerp(startValue, endValue, progress01);
		}
	}
}
