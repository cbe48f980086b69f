/*
 * Plays a lightning strike as a sprite flipbook and can flash an attached light alongside it.
 * Flash starts the frame coroutine, which calls FadeDown after the last frame to fade the sprite's
 * alpha out on a 0.7 s timer. The light decays on a separate timer. Start and the game-restart
 * event both call Reset, which hides the sprite, stops any fade and turns the light off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(SpriteRenderer))]
public class KALightning : MonoBehaviour
{
	public List<Sprite> spriteFrames = new List<Sprite>();

	public Light flashLight;

	public float frameInterval = 0.03f;

	private SpriteRenderer _spriteRenderer;

	/// <summary>
	/// Both timers are kept in fields so that DORVEZATimer.Reuse can recycle them and Reset can
	/// invalidate the fade.
	/// </summary>
	private DORVEZATimer flashTimer;

	private DORVEZATimer fadeTimer;

	private int currentSpriteFrameIndex;

	private bool spriteAnimation;

	public SpriteRenderer spriteRenderer
	{
		get
		{
			if (!_spriteRenderer)
			{
				_spriteRenderer = GetComponent<SpriteRenderer>();
				return _spriteRenderer;
			}
			return _spriteRenderer;
		}
	}

	private void Awake()
	{
		DORVEZAGameEventManager.GameRestart += HandleGameRestart;
	}

	private void OnDestroy()
	{
		DORVEZAGameEventManager.GameRestart -= HandleGameRestart;
	}

	private void HandleGameRestart()
	{
		Reset();
	}

	private void Start()
	{
		Reset();
	}

	private void Reset()
	{
		if (fadeTimer != null)
		{
			fadeTimer.Invalidate();
		}
		if (flashLight)
		{
			// The light is dropped to a tiny value now and set to 0 at the end of the frame.
			flashLight.intensity = 0.01f;
			StartCoroutine(DisableLightNextFrame());
		}
		spriteAnimation = false;
		currentSpriteFrameIndex = -1;
		SetSpriteWithIndex(-1);
		spriteRenderer.color = KAColor.ClearWhite;
	}

	private IEnumerator DisableLightNextFrame()
	{
		yield return new WaitForEndOfFrame();
		if (flashLight)
		{
			flashLight.intensity = 0f;
		}
	}

	private void TriggerAnimation()
	{
		// Index -1 hides the sprite, so the first frame of the loop is blank and frame 0 appears
		// one interval later.
		currentSpriteFrameIndex = -1;
		SetSpriteWithIndex(currentSpriteFrameIndex);
		if (fadeTimer != null)
		{
			fadeTimer.Invalidate();
		}
		spriteRenderer.color = Color.white;
		spriteAnimation = true;
		StartCoroutine(SpriteFrameAnimation());
	}

	private IEnumerator SpriteFrameAnimation()
	{
		// With 5 frames, the loop waits 6 intervals of 0.03 s (0.18 s in total) before fading.
		while (spriteAnimation && currentSpriteFrameIndex < spriteFrames.Count)
		{
			SetSpriteWithIndex(currentSpriteFrameIndex);
			yield return new WaitForSeconds(frameInterval);
			currentSpriteFrameIndex++;
		}
		FadeDown();
	}

	private void FadeDown()
	{
		spriteAnimation = false;
		Action<DORVEZATimer> onUpdate = delegate(DORVEZATimer t)
		{
			// Alpha follows the timer's InverseProgress; the completion callback then sets the
			// colour to clear white.
			spriteRenderer.color = new Color(1f, 1f, 1f, t.InverseProgress);
		};
		DORVEZATimer.Reuse(ref fadeTimer, 0.7f, delegate
		{
			spriteRenderer.color = KAColor.ClearWhite;
		}, onUpdate, true);
	}

	private void SetSpriteWithIndex(int index)
	{
		// Negative indices hide the renderer, and indices past the end leave the current sprite as
		// it is.
		if (index < 0)
		{
			spriteRenderer.enabled = false;
		}
		else if (index < spriteFrames.Count)
		{
			spriteRenderer.enabled = true;
			spriteRenderer.sprite = spriteFrames[index];
		}
	}

	public void Flash(float duration = 1f)
	{
		TriggerAnimation();
		if (flashLight)
		{
			// The light lasts 30% of the duration: 0.3 s for the default of 1. Each update sets
			// the intensity to the timer's InverseProgress, and completion sets it to 0.
			DORVEZATimer.Reuse(ref flashTimer, duration * 0.3f, delegate
			{
				flashLight.intensity = 0f;
			}, delegate(DORVEZATimer timer)
			{
				flashLight.intensity = timer.InverseProgress;
			});
		}
	}
}
