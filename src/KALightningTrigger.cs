/*
 * Repeats lightning flashes on the same object while turbo mode is active in the menu. Turbo
 * activation starts the loop after a 0.5 s delay, and deactivation stops it. The loop also checks
 * both conditions on each pass.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(KALightning))]
public class KALightningTrigger : MonoBehaviour
{
	private KALightning _lightning;

	public float intervalBase = 7f;

	public float intervalSpread = 4f;

	public KALightning lightning
	{
		get
		{
			if (!_lightning)
			{
				_lightning = GetComponent<KALightning>();
				return _lightning;
			}
			return _lightning;
		}
	}

	private void Awake()
	{
		KATurboManager.OnTurboModeActivated += HandleOnTurboModeActivated;
		KATurboManager.OnTurboModeDeactivated += HandleOnTurboModeDeactivated;
	}

	private void OnDestroy()
	{
		KATurboManager.OnTurboModeActivated -= HandleOnTurboModeActivated;
		KATurboManager.OnTurboModeDeactivated -= HandleOnTurboModeDeactivated;
	}

	private void HandleOnTurboModeActivated()
	{
		TriggerAnimationWithDelay(0.5f);
	}

	private void HandleOnTurboModeDeactivated()
	{
		// Stopping by name works only because AnimationLoop is started by name.
		StopCoroutine("AnimationLoop");
	}

	private void TriggerAnimationWithDelay(float delay)
	{
		StartCoroutine(TriggerAnimation(delay));
	}

	private IEnumerator TriggerAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);
		// If turbo ends during the 0.5 s delay, the loop still starts but its condition fails and
		// it exits at once.
		StartCoroutine("AnimationLoop");
	}

	private IEnumerator AnimationLoop()
	{
		// Quits as soon as either the menu state or turbo mode ends.
		while (KAGameStateManager.IsMenu && KATurboManager.TurboMode)
		{
			lightning.Flash();
			// The wait comes from DORVEZARandom.Spread around 7 s with a spread of 4.
			yield return new WaitForSeconds(DORVEZARandom.Spread(intervalBase, intervalSpread));
		}
	}
}
