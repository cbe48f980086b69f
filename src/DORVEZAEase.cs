/*
 * Easing curves: each takes a progress 0..1 and gives the eased progress, 0 at the start and 1 at
 * the end (Arc and PunchHardOut go out and come back to 0). Ease picks the curve named by a
 * DORVEZAEasing value; Twease steps a value part of the way to its target.
 */
using System;
using UnityEngine;

public static class DORVEZAEase {
	const float BackOvershoot = 1.70158f;

	public static float Ease(DORVEZAEasing easing, float t) {
		switch (easing) {
			case DORVEZAEasing.QuadIn:
				return QuadIn(t);
			case DORVEZAEasing.QuadOut:
				return QuadOut(t);
			case DORVEZAEasing.QuadInOut:
				return QuadInOut(t);
			case DORVEZAEasing.BackIn:
				return BackIn(t);
			case DORVEZAEasing.BackOut:
				return BackOut(t);
			case DORVEZAEasing.ElasticIn:
				return 1f - ElasticOut(1f - t);
			case DORVEZAEasing.ElasticOut:
				return ElasticOut(t);
			case DORVEZAEasing.ElasticBounceIn:
				return 1f - BounceOut(1f - t);
			case DORVEZAEasing.ElasticBounceOut:
				return BounceOut(t);
			default:
				// None and Linear leave the progress as it is.
				return t;
		}
	}

	public static float QuadIn(float t) {
		return t * t;
	}

	public static float QuadOut(float t) {
		return t * (2f - t);
	}

	public static float QuadInOut(float t) {
		if (t < 0.5f) {
			return 2f * t * t;
		}
		return -1f + (4f - 2f * t) * t;
	}

	public static float CubicIn(float t) {
		return t * t * t;
	}

	/// Decelerates with the given power: 1 - (1 - t)^power.
	public static float PowerOut(float t, float power) {
		return 1f - (float)Math.Pow(1f - t, power);
	}

	/// Rises most of the way quickly, then creeps to the end (a quartic ease out).
	public static float QuickRampSlowOut(float t) {
		return PowerOut(t, 4f);
	}

	/// Starts backwards a little before going forwards.
	public static float BackIn(float t) {
		return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
	}

	/// Overshoots past 1 a little, then settles back to 1.
	public static float BackOut(float t) {
		t -= 1f;
		return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
	}

	/// Overshoots and springs around 1 with a decaying wobble. amplitude (at least 1) sets the size of
	/// the first overshoot, period the length of a wobble in progress units.
	public static float ElasticOut(float t, float amplitude = 1f, float period = 0.3f) {
		if (t <= 0f) {
			return 0f;
		}
		if (t >= 1f) {
			return 1f;
		}
		float shift;
		if (amplitude < 1f) {
			amplitude = 1f;
			shift = period / 4f;
		} else {
			shift = period / (2f * Mathf.PI) * (float)Math.Asin(1f / amplitude);
		}
		return amplitude * (float)Math.Pow(2f, -10f * t) * Mathf.Sin((t - shift) * (2f * Mathf.PI) / period) + 1f;
	}

	/// Falls to 1 like a dropped ball bouncing to rest.
	static float BounceOut(float t) {
		if (t < 1f / 2.75f) {
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f) {
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f) {
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	/// A hop: 0 at both ends and 1 halfway (a parabola).
	public static float Arc(float t) {
		return 4f * t * (1f - t);
	}

	/// A punch that swings out hard and shakes back to rest: a sine of three half waves fading
	/// out quadratically, 0 at both ends.
	public static float PunchHardOut(float t) {
		float fade = 1f - Mathf.Clamp01(t);
		return Mathf.Sin(t * Mathf.PI * 3f) * fade * fade;
	}

	/// Grows in over the first edge of the progress, holds at 1, and shrinks out over the last
	/// edge, each end eased quadratically.
	public static float QuadCurve(float t, float edge) {
		if (edge <= 0f) {
			return 1f;
		}
		if (t < edge) {
			return QuadOut(Mathf.Clamp01(t / edge));
		}
		if (t > 1f - edge) {
			return QuadOut(Mathf.Clamp01((1f - t) / edge));
		}
		return 1f;
	}

	/// Moves current a share of the way to target: 1 / smoothing of the distance (smoothing of 1
	/// jumps straight there).
	public static float Twease(float current, float target, float smoothing) {
		return current + (target - current) / smoothing;
	}
}
