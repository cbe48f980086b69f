/*
 * Changes the flow of game time: ScaleTime moves Time.timeScale to a new value over some real
 * seconds (0 means at the next frame), SlowMotion slows time down and brings it back to normal.
 * Each calls back when done. A new change replaces one under way. Unless started as
 * non-blocking, a change under way reports IsTimeFlowUpdating, which holds off the pause button.
 */
using UnityEngine;

public static class DORVEZATimeFlow {
	public delegate void DORVEZATimeFlowCallback();

	static DORVEZATimer flowTimer;
	static bool blocking;

	/// Whether a blocking change of time scale is under way.
	public static bool IsTimeFlowUpdating {
		get { return blocking && flowTimer != null && flowTimer.IsRunning; }
	}

	/// Over duration real seconds, moves Time.timeScale from its present value to timeScale (the
	/// mask's ScaleTime(0.5f, 0) stops time in half a second), then calls onComplete. onStart is
	/// called as the change begins.
	public static void ScaleTime(float duration, float timeScale, DORVEZATimeFlowCallback onStart = null,
	                             DORVEZATimeFlowCallback onComplete = null, bool nonBlocking = false) {
		float startTimeScale = Time.timeScale;
		blocking = !nonBlocking;
		DORVEZATimer.Reuse(ref flowTimer, duration,
			onComplete: timer => {
				Time.timeScale = timeScale;
				if (onComplete != null) {
					onComplete();
				}
			},
			customFunction: timer => {
				Time.timeScale = Mathf.Lerp(startTimeScale, timeScale, timer.Progress);
			},
			realtime: true);
		if (onStart != null) {
			onStart();
		}
	}

	/// Slows time down to timeScale over slowDownDuration real seconds, brings it back to 1 over
	/// speedUpDuration real seconds, then calls onComplete.
	public static void SlowMotion(float slowDownDuration, float speedUpDuration, float timeScale,
	                              DORVEZATimeFlowCallback onComplete = null, bool nonBlocking = false) {
		ScaleTime(slowDownDuration, timeScale, null, () => {
			ScaleTime(speedUpDuration, 1f, null, onComplete, nonBlocking);
		}, nonBlocking);
	}
}
