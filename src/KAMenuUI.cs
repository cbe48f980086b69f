using UnityEngine;
using System.Collections;
using DORVEZA.UI;

/// <summary>
/// Slides the widget's anchored Y to one of two heights based on login state, eased with QuadOut
/// over animationDuration. Start and every level load put it at the logged-out height.
/// </summary>
public class KAMenuUI : GLUIWidget
{
	public float noFbDistance = 250f;
	public float fbDistance = 160;

	public float animationDuration = 0.7f;
	private float animationTimer = 0.0f;
	private float startY;
	private float targetY;

	private float AnimationProgress
	{
		get
		{
			return animationTimer / animationDuration;
		}
	}

	private float EasedAnimationProgress
	{
		get
		{
			// Clamping keeps the last frame, where the timer passes the duration, from going
			// beyond the target.
			return DORVEZAEase.QuadOut(Mathf.Clamp01(AnimationProgress));
		}
	}

	private float WidgetY
	{
		get
		{
			return Widget.rectTransform.anchoredPosition.y;
		}

		set
		{
			Vector2 position = Widget.rectTransform.anchoredPosition;
			position.y = value;
			Widget.rectTransform.anchoredPosition = position;
		}
	}

	void Start()
	{
		OnLoginStateChange(false);
	}

	void OnLevelWasLoaded()
	{
		OnLoginStateChange(false);
	}

	public void OnLoginStateChange(bool isLoggedIn, bool skipAnimation = false)
	{
		if (isLoggedIn)
		{
			AnimateToY(fbDistance, skipAnimation);
		}
		else
		{
			AnimateToY(noFbDistance, skipAnimation);
		}
	}

	private void AnimateToY(float y, bool skipAnimation = false)
	{
		// The slide starts from the current Y, so a new call made mid-slide continues from
		// wherever the widget is.
		startY = WidgetY;
		targetY = y;
		animationTimer = 0f;

		// Coroutines cannot start on an inactive object, so an inactive widget, or a skipped
		// animation, jumps straight to the target.
		if (!skipAnimation && gameObject.activeInHierarchy && gameObject.activeSelf)
		{
			StartCoroutine(AnimateY());
		}
		else
		{
			WidgetY = targetY;
		}
	}

	private IEnumerator AnimateY()
	{
		while (AnimationProgress < 1.0f)
		{
			animationTimer += Time.deltaTime;
			WidgetY = Mathf.Lerp(startY, targetY, EasedAnimationProgress);
			yield return new WaitForSeconds(Time.deltaTime);
		}

		// Lands exactly on the target after the eased steps.
		WidgetY = targetY;
	}
}
