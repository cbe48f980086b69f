/*
 * The tutorial's reward burst. Trigger waits delay seconds, plays the effect's particle systems,
 * and calls onComplete once the effect has run for duration seconds. It counts real time, so a
 * paused game does not hold the tutorial up.
 */
using UnityEngine;

public class KARewardEffect : MonoBehaviour {

	public ParticleSystem[] particleSystems = new ParticleSystem[0];

	public float duration = 1.5f;

	DORVEZATimer effectTimer;

	public void Trigger(float delay, Callback onComplete) {
		DORVEZATimer.Reuse(ref effectTimer, delay, (delayTimer) => {
			for (int i = 0; i < particleSystems.Length; i++) {
				particleSystems[i].Play();
			}

			DORVEZATimer.Reuse(ref effectTimer, duration, (t) => {
				if (onComplete != null) {
					onComplete();
				}
			}, null, true, true);
		}, null, true, true);
	}
}
