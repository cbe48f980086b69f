/*
 * Animates a lava cover over a platform piece. It runs two effects that can overlap. A colour loop
 * plays a white-to-black flash and an alpha fade-in on the renderer's material. A position loop
 * dips the cover down and lets it spring back when it is hit. Reveal and Flash are the entry
 * points: they reset timers, and a single shared colour coroutine picks up whichever effects are
 * active. AttachToPlatformPiece should come before any flash, since it sets the resting height
 * that the dip animation returns to.
 */
using UnityEngine;
using System.Collections;
using DORVEZA.Extensions.Transform_;
public class KALavaCover : MonoBehaviour
{
	/// <summary>
	/// Resting local height above the platform piece; the dip animation returns here once the punch
	/// timer runs out.
	/// </summary>
	private float coverY = 0.076f;

	/// <summary>
	/// Lowest height reached at the start of a dip.
	/// </summary>
	private float coverDownY = 0.04f;

	private float punchPlatformTimer;

	private float punchPlatformDuration = 0.3f;

	private float flashTimer;

	private float flashDuration= 1f;

	private float fadeTimer;

	private float fadeDuration = 1f;

	private float enableLavaCoverDelay = 0.9f;

	private bool flashActive;

	private bool fadeActive;

	private bool animationActive;

	/// <summary>
	/// Brightness of the flash: 1 (white) right after Flash and falling to 0; for a 0.5 s flash, at
	/// 0.25 s it is 0.5. Once the flash is over it is 0, giving black.
	/// </summary>
	private float FlashProgress
	{
		get
		{
			if (flashActive)
			{
				return 1f - flashTimer / flashDuration;
			}
			return 0f;
		}
	}

	/// <summary>
	/// Alpha of the cover: it rises from 0 to 1 over the fade, and is 1 when no fade is running.
	/// </summary>
	private float FadeProgress
	{
		get
		{
			if (fadeActive)
			{
				return fadeTimer / fadeDuration;
			}
			return 1f;
		}
	}

	/// <summary>
	/// Starts at 1 when Flash sets the timer to the full 0.3 s and counts down to 0.
	/// </summary>
	private float PunchPlatformAnimationProgress => Mathf.Clamp01(punchPlatformTimer / punchPlatformDuration);

	private void RunColorAnimation()
	{
		// The flag keeps a single colour loop running; later Flash or Reveal calls only reset
		// timers, and the running loop reads them.
		if (!animationActive)
		{
			animationActive = true;
			StartCoroutine(ColorAnimationLoop());
		}
	}

	private IEnumerator ColorAnimationLoop()
	{
		while (flashActive || fadeActive)
		{
			if (flashActive)
			{
				flashTimer += Time.deltaTime;
				flashActive = flashTimer < flashDuration;
			}
			if (fadeActive)
			{
				fadeTimer += Time.deltaTime;
				fadeActive = fadeTimer < fadeDuration;
			}
			base.GetComponent<Renderer>().material.color = new Color(FlashProgress, FlashProgress, FlashProgress, FadeProgress);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		// With both effects done the cover settles to opaque black, which matches FlashProgress 0
		// and FadeProgress 1.
		base.GetComponent<Renderer>().material.color = Color.black;
		animationActive = false;
	}

	public void Reveal()
	{
		base.GetComponent<Renderer>().enabled = true;
		fadeTimer = 0f;
		// Overwrites fadeDuration, so every later fade also lasts 0.9 s.
		fadeDuration = enableLavaCoverDelay;
		fadeActive = true;
		RunColorAnimation();
	}

	public void AttachToPlatformPiece(GameObject platformPiece)
	{
		base.transform.SetParent(platformPiece.transform);
		base.transform.localPosition = new Vector3(0f, coverY, 0f);
		base.transform.localRotation = Quaternion.identity;
		base.transform.localScale = Vector3.one * 0.67f;
	}

	public void Flash(float duration = 0.5f)
	{
		flashTimer = 0f;
		flashDuration = duration;
		flashActive = true;
		RunColorAnimation();
		punchPlatformTimer = punchPlatformDuration;
		// Started and stopped by name so that a repeated Flash restarts the dip rather than
		// running two loops against each other.
		StopCoroutine("OnCollideAnimationLoop");
		StartCoroutine("OnCollideAnimationLoop");
	}

	private IEnumerator OnCollideAnimationLoop()
	{
		while (punchPlatformTimer > 0f)
		{
			punchPlatformTimer -= Time.deltaTime;
			OnCollideAnimationProcess(PunchPlatformAnimationProgress);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		OnCollideAnimationProcess(0f);
	}

	private void OnCollideAnimationProcess(float progress)
	{
		// Example: 0.15 s into a dip the progress is 0.5, giving y = Lerp(0.076, 0.04, 0.5) =
		// 0.058; the last call with 0 puts it back at 0.076.
		base.transform.SetY(Mathf.Lerp(coverY, coverDownY, progress), true);
	}
}
