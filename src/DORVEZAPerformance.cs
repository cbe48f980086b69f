/*
 * Keeps per-frame decay independent of the frame rate.
 */
using System;
using UnityEngine;

public static class DORVEZAPerformance {
	/// The factor to multiply a value by this frame so that it keeps the given share of itself
	/// per second of game time: with 0.3, a value multiplied by this every frame drops to 30% after
	/// one second, whatever the frame rate.
	public static float Scale(float sharePerSecond) {
		return (float)Math.Pow(sharePerSecond, Time.deltaTime);
	}
}
