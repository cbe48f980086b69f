/*
 * Base of the timed UI widget animations: runs one animation at a time, after an optional delay,
 * over a duration in unscaled time (so it also plays while the game is paused), and hands each
 * frame's 0–1 progress to the subclass. Invalidate stops the running animation where it is.
 */
using UnityEngine;
using DORVEZA.UI;

public class UIAnimation : GLUIWidget
{
	[System.NonSerialized]
	bool isAnimating;
	[System.NonSerialized]
	float animationDuration;
	[System.NonSerialized]
	float animationDelay;
	[System.NonSerialized]
	float animationTimer;

	protected void BeginAnimation(float duration, float delay)
	{
		animationDuration = duration;
		animationDelay = delay;
		animationTimer = 0f;
		isAnimating = true;
	}

	public void Invalidate()
	{
		isAnimating = false;
	}

	/// <summary>
	/// Applies the animation at progress01, from 0 (start) to 1 (end).
	/// </summary>
	protected virtual void ApplyProgress(float progress01)
	{
	}

	void Update()
	{
		if (!isAnimating)
		{
			return;
		}

		animationTimer += Time.unscaledDeltaTime;
		if (animationTimer < animationDelay)
		{
			return;
		}

		float progress = animationDuration <= 0f ? 1f : Mathf.Clamp01((animationTimer - animationDelay) / animationDuration);
		if (progress >= 1f)
		{
			isAnimating = false;
		}
		ApplyProgress(progress);
	}
}
