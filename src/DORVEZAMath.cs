/*
 * The studio's maths helpers: rounding to steps, ranges, threshold crossings, angles in degrees and
 * the vectors they give, and unclamped interpolation (so eased progress that overshoots 0..1, such as
 * BackOut or ElasticOut, overshoots the result too).
 */
using System;
using UnityEngine;

public static class DORVEZAMath {
	public const float HALF = 0.5f;

	public static readonly Vector2 Vector2Half = new Vector2(HALF, HALF);

	public static readonly Vector3 Vector3Half = new Vector3(HALF, HALF, HALF);

	/// The value rounded to the nearest multiple of step.
	public static float RoundTo(float value, float step) {
		return Mathf.Round(value / step) * step;
	}

	/// The value rounded down to a multiple of step.
	public static float FloorTo(float value, float step) {
		return Mathf.Floor(value / step) * step;
	}

	/// Whether value lies within range of center, both ends included.
	public static bool WithinRange(float center, float range, float value) {
		return Mathf.Abs(value - center) <= range;
	}

	/// Where value lies between from and to, as 0..1 (clamped; 0 when from equals to).
	public static float ProgressBetween(float from, float to, float value) {
		if (from == to) {
			return 0f;
		}
		return Mathf.Clamp01((value - from) / (to - from));
	}

	/// 1 above deadzone, -1 below -deadzone, 0 within it.
	public static int Sign(float value, float deadzone) {
		if (value > deadzone) {
			return 1;
		}
		if (value < -deadzone) {
			return -1;
		}
		return 0;
	}

	/// Whether two directions (1 or -1, 0 meaning none) point opposite ways.
	public static bool DirectionChanged(int previousDirection, int currentDirection) {
		return previousDirection != 0 && currentDirection != 0 && previousDirection != currentDirection;
	}

	/// The value multiplied by scale when condition holds, otherwise the value itself.
	public static float ScaleIf(float value, bool condition, float scale) {
		return condition ? value * scale : value;
	}

	/// Zero within the deadzone; outside it the distance past the deadzone, rescaled so that 1 still
	/// gives 1, with the value's sign. There is no jump at the edge of the deadzone.
	public static float DeadzoneSmooth(float value, float deadzone) {
		float magnitude = Mathf.Abs(value);
		if (magnitude <= deadzone || deadzone >= 1f) {
			return 0f;
		}
		return Mathf.Sign(value) * (magnitude - deadzone) / (1f - deadzone);
	}

	/// Whether going from the first value to the second crossed threshold upwards. A value counts
	/// as past the threshold when above it (or, with inclusive, when it reaches it), so going from
	/// 10 to 15 with threshold 10 crosses it, and going from 0 to 10 or from 15 to 5 does not. The
	/// ball passes its current height first, so for it the crossing is a fall.
	public static bool DidTransition(float from, float to, float threshold, bool inclusive = false) {
		return !IsPast(from, threshold, inclusive) && IsPast(to, threshold, inclusive);
	}

	/// 1 when moving from previous to current went up across threshold, -1 when it went down
	/// across it (to the threshold or below), 0 otherwise.
	public static int DidTransitionDirection(float previous, float current, float threshold = 0f) {
		if (previous <= threshold && current > threshold) {
			return 1;
		}
		if (previous > threshold && current <= threshold) {
			return -1;
		}
		return 0;
	}

	static bool IsPast(float value, float threshold, bool inclusive) {
		return inclusive ? value >= threshold : value > threshold;
	}

	public static int EnumToInt<T>(T value) where T : struct, Enum {
		return Convert.ToInt32(value);
	}

	/// The angle in degrees of the direction (x, y), counter-clockwise from the x axis.
	public static float AngleWithXY(float x, float y) {
		return (float)Math.Atan2(y, x) * Mathf.Rad2Deg;
	}

	public static float AngleWithVector(Vector2 vector) {
		return AngleWithXY(vector.x, vector.y);
	}

	/// The angle of the vector's x and y, as AngleWithVector(Vector2).
	public static float AngleWithVector(Vector3 vector) {
		return AngleWithXY(vector.x, vector.y);
	}

	/// A vector of the given length at angle degrees from the x axis, in the x-y plane.
	public static Vector2 Vector2WithAngle(float angle, float length) {
		float radians = angle * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians)) * length;
	}

	/// As Vector2WithAngle, with z 0.
	public static Vector3 Vector3WithAngle(float angle, float length) {
		return Vector2WithAngle(angle, length);
	}

	/// A vector of the given length at angle degrees from the x axis towards z, in the x-z plane.
	public static Vector3 Vector3XZ(float angle, float length) {
		Vector2 flat = Vector2WithAngle(angle, length);
		return new Vector3(flat.x, 0f, flat.y);
	}

	public static Vector2 ClampVector01(Vector2 vector) {
		return new Vector2(Mathf.Clamp01(vector.x), Mathf.Clamp01(vector.y));
	}

	public static float Lerp(float from, float to, float progress) {
		return from + (to - from) * progress;
	}

	public static Vector2 Lerp(Vector2 from, Vector2 to, float progress) {
		return from + (to - from) * progress;
	}

	public static Vector3 Lerp(Vector3 from, Vector3 to, float progress) {
		return from + (to - from) * progress;
	}
}
