/*
 * Shapes for movement: the height of a jump along its progress.
 */
using UnityEngine;

public static class DORVEZAMathUtil {
	/// The height of a jump of the given peak height at progress 0..1: a parabola that starts and
	/// ends at 0 and reaches height halfway.
	public static float GetJumpArc(float progress, float height) {
		return 4f * progress * (1f - progress) * height;
	}
}
