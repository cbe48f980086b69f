/*
 * Animates its screen in and out: Show slides the screen's container down from one container
 * height above its place and Hide slides it back up, over duration seconds of unscaled time. Each
 * tells the screen TransitionStart at the beginning and TransitionComplete at the end (which, for
 * Hide, turns the screen's contents off). A new Show or Hide replaces one still running.
 */
using UnityEngine;

public class DORVEZAScreenTransition : MonoBehaviour
{
	public float duration = 0.3f;

	[System.NonSerialized]
	DORVEZAScreen screen;
	[System.NonSerialized]
	bool isRunning;
	[System.NonSerialized]
	bool showing;
	[System.NonSerialized]
	float timer;
	[System.NonSerialized]
	bool hasShownPosition;
	[System.NonSerialized]
	Vector2 shownPosition;

	DORVEZAScreen TargetScreen
	{
		get
		{
			if (screen == null)
			{
				screen = GetComponent<DORVEZAScreen>();
			}
			return screen;
		}
	}

	public void Show()
	{
		Begin(true);
	}

	public void Hide()
	{
		Begin(false);
	}

	void Begin(bool show)
	{
		if (TargetScreen != null && TargetScreen.container != null && !hasShownPosition)
		{
			// The screen leaves its container in place when it has a transition, so the first
			// position seen is the shown one.
			shownPosition = TargetScreen.container.rectTransform.anchoredPosition;
			hasShownPosition = true;
		}

		showing = show;
		timer = 0f;
		isRunning = true;

		if (TargetScreen != null)
		{
			TargetScreen.TransitionStart(show);
		}
		ApplyProgress(0f);

		if (duration <= 0f)
		{
			Finish();
		}
	}

	void Update()
	{
		if (!isRunning)
		{
			return;
		}

		timer += Time.unscaledDeltaTime;
		float progress = Mathf.Clamp01(timer / duration);
		ApplyProgress(progress);

		if (progress >= 1f)
		{
			Finish();
		}
	}

	void Finish()
	{
		isRunning = false;
		ApplyProgress(1f);

		if (TargetScreen != null)
		{
			TargetScreen.TransitionComplete(showing);
		}
	}

	void ApplyProgress(float progress01)
	{
		if (!hasShownPosition || TargetScreen == null || TargetScreen.container == null)
		{
			return;
		}

		RectTransform rectTransform = TargetScreen.container.rectTransform;
		Vector2 hiddenPosition = shownPosition + new Vector2(0, rectTransform.rect.height);
		Vector2 from = showing ? hiddenPosition : shownPosition;
		Vector2 to = showing ? shownPosition : hiddenPosition;
		rectTransform.anchoredPosition = Vector2.Lerp(from, to, progress01);
	}
}
