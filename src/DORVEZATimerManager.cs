/*
 * Runs every DORVEZATimer: a hidden runner object, kept across scene loads, advances the live
 * timers in its Update, each from the frame after the one it was made in, in the order they were
 * made; a timer whose step throws is logged and stopped there. RemoveAllTimers stops them all (but those made not removable).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DORVEZATimerManager {
	static Runner runner;

	internal static void Add(DORVEZATimer timer) {
		if (runner == null) {
			// Made on first use, and again if the runner has been destroyed; the timers of a destroyed
			// runner go with it.
			var runnerObject = new GameObject("DORVEZATimerManager");
			runnerObject.hideFlags = HideFlags.HideAndDontSave;
			UnityEngine.Object.DontDestroyOnLoad(runnerObject);
			runner = runnerObject.AddComponent<Runner>();
		}
		runner.timers.Add(timer);
	}

	/// Invalidates every running removable timer.
	public static void RemoveAllTimers() {
		if (runner == null) {
			return;
		}
		foreach (DORVEZATimer timer in runner.timers) {
			if (timer.removable) {
				timer.Invalidate();
			}
		}
		runner.timers.RemoveAll(timer => !timer.IsRunning);
	}

	class Runner : MonoBehaviour {
		internal readonly List<DORVEZATimer> timers = new List<DORVEZATimer>();

		void Update() {
			int frame = Time.frameCount;
			foreach (DORVEZATimer timer in timers.ToArray()) {
				if (timer.createdFrame >= frame) {
					continue;
				}
				try {
					timer.Advance();
				} catch (Exception exception) {
					Debug.LogException(exception);
					timer.Invalidate();
				}
			}
			timers.RemoveAll(timer => !timer.IsRunning);
		}
	}
}
