/*
 * Flashes a light at random intervals. It waits a random delay and sets a random peak intensity.
 * The light then decays to 0 with a QuadOut ease over a random duration. The timer's completion
 * callback starts the next wait, so the cycle goes on with no loop in the coroutine.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(Light))]
public class KALightningLight : MonoBehaviour
{
	private DORVEZATimer flashTimer;

	public float intervalLow = 3f;

	public float intervalHigh = 8f;

	public float intensityLow = 1.5f;

	public float intensityHigh = 3f;

	public float durationLow = 0.8f;

	public float durationHigh = 1.3f;

	private void Start()
	{
		StartCoroutine(FlashLoop());
	}

	private IEnumerator FlashLoop()
	{
		// The delay is drawn from intervalLow to intervalHigh; by default this is 3 to 8 seconds.
		yield return new WaitForSeconds(Random.Range(intervalLow, intervalHigh));
		Flash();
	}

	private void Flash()
	{
		float intensity = Random.Range(intensityLow, intensityHigh);
		float duration = Random.Range(durationLow, durationHigh);
		base.GetComponent<Light>().intensity = intensity;
		DORVEZATimer.Reuse(ref flashTimer, duration, delegate
		{
			base.GetComponent<Light>().intensity = 0f;
			StartCoroutine(FlashLoop());
		}, delegate(DORVEZATimer timer)
		{
			// At progress 0 the light is at the full peak. It eases down from there, and
			// completion forces it to 0.
			base.GetComponent<Light>().intensity = intensity * (1f - DORVEZAEase.QuadOut(timer.Progress));
		});
	}
}
