/*
 * Lerps a Color from startValue to endValue by progress, which Color.Lerp clamps to 0–1.
 */
using DORVEZA;
using DORVEZA.UI;

using UnityEngine;


namespace DORVEZA.Animate
{
	public class AnimationProperty_Color : AnimationProperty<Color>
	{
		public AnimationProperty_Color()
		{
		}

		public override Color GetValue(float progress01)
		{
			return Color.Lerp(startValue, endValue, progress01);
		}
	}
}
