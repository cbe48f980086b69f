/*
 * A fire-and-forget timer that runs by itself on the player loop (DORVEZATimerManager advances it
 * each frame, from the frame after it is made). Each frame it moves Progress from 0 to 1 over
 * duration seconds of game time (or of real time, with realtime) and calls its lerp action; the
 * first frame calls the pre-lerp action before that, and the frame it reaches 1 calls the
 * completion after it. Invalidate stops it without completing; Reuse replaces a timer held in a
 * field with a new one.
 */
using System;
using UnityEngine;

public class DORVEZATimer {
	readonly float duration;
	readonly Action<DORVEZATimer> onComplete;
	readonly Action<DORVEZATimer> lerpAction;
	readonly Action<DORVEZATimer> preLerpAction;
	readonly bool realtime;
	float elapsed;
	bool lerpStarted;

	/// The frame in which the timer was made; it starts moving in the next one.
	internal readonly int createdFrame;

	/// Whether DORVEZATimerManager.RemoveAllTimers stops it.
	internal readonly bool removable;

	/// duration: seconds from 0 to 1. onComplete: called once when Progress reaches 1.
	/// lerpAction: called every frame with the new Progress. preLerpAction: called once, on the
	/// first frame, before the first lerp. realtime: counts real seconds, ignoring Time.timeScale
	/// (the mask's revive runs while time stands still). removable: false keeps it through
	/// RemoveAllTimers.
	public DORVEZATimer(float duration, Action<DORVEZATimer> onComplete = null, Action<DORVEZATimer> lerpAction = null,
	                    Action<DORVEZATimer> preLerpAction = null, bool realtime = false, bool removable = true) {
		this.duration = duration;
		this.onComplete = onComplete;
		this.lerpAction = lerpAction;
		this.preLerpAction = preLerpAction;
		this.removable = removable;
		this.realtime = realtime;
		createdFrame = Time.frameCount;
		IsRunning = true;
		DORVEZATimerManager.Add(this);
	}

	/// Invalidates the timer held in timer, if any, and puts a new one there.
	public static void Reuse(ref DORVEZATimer timer, float duration, Action<DORVEZATimer> onComplete = null,
	                         Action<DORVEZATimer> customFunction = null, bool realtime = false, bool removable = true) {
		if (timer != null) {
			timer.Invalidate();
		}
		timer = new DORVEZATimer(duration, onComplete, customFunction, null, realtime, removable);
	}

	/// True from creation until it completes or is invalidated.
	public bool IsRunning { get; private set; }

	/// 0..1, how far the timer has run.
	public float progress { get; private set; }

	public float Progress {
		get { return progress; }
	}

	/// 1 - Progress.
	public float InverseProgress {
		get { return 1f - progress; }
	}

	/// Stops the timer; none of its actions are called again.
	public void Invalidate() {
		IsRunning = false;
	}

	/// One frame's step; the manager calls it.
	internal void Advance() {
		if (!IsRunning) {
			return;
		}
		if (!lerpStarted) {
			lerpStarted = true;
			if (preLerpAction != null) {
				preLerpAction(this);
				if (!IsRunning) {
					return;
				}
			}
		}
		elapsed += realtime ? Time.unscaledDeltaTime : Time.deltaTime;
		progress = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (lerpAction != null) {
			lerpAction(this);
		}
		if (IsRunning && progress >= 1f) {
			IsRunning = false;
			if (onComplete != null) {
				onComplete(this);
			}
		}
	}

	public override string ToString() {
		return "DORVEZATimer(" + progress.ToString("0.00") + " of " + duration + "s" + (IsRunning ? ", running" : "") + ")";
	}
}
