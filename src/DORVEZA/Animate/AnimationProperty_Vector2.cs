/*
 * Lerps a Vector2 from startValue to endValue by progress, which Vector2.Lerp clamps to 0–1.
 */
using DORVEZA;
using DORVEZA.UI;

using UnityEngine;


namespace DORVEZA.Animate
{
	public class AnimationProperty_Vector2 : AnimationProperty<Vector2>
	{
		public AnimationProperty_Vector2()
		{
		}

		public override Vector2 GetValue(float progress01)
		{
			return Vector2.Lerp(startValue, endValue, progress01);
		}
	}
}
