/*
 * Runs the particle systems on this object and its children on real (unscaled) time, so they keep
 * moving while the game is paused or slowed. Play starts them, Stop ends emission, Clear removes
 * the live particles.
 */
using UnityEngine;

public class ParticleRealtimeAnimator : MonoBehaviour {
	private ParticleSystem[] particleSystems;
	private bool isPlaying;

	private ParticleSystem[] ParticleSystems {
		get {
			if (particleSystems == null) {
				particleSystems = GetComponentsInChildren<ParticleSystem>(true);
			}
			return particleSystems;
		}
	}

	public void Play() {
		isPlaying = true;
		foreach (ParticleSystem system in ParticleSystems) {
			// Held paused, so only Update moves it on, by unscaled time.
			system.Play(false);
			system.Pause(false);
		}
	}

	public void Stop() {
		isPlaying = false;
		foreach (ParticleSystem system in ParticleSystems) {
			system.Stop(false);
		}
	}

	public void Clear() {
		foreach (ParticleSystem system in ParticleSystems) {
			system.Clear(false);
		}
	}

	void Update() {
		if (!isPlaying) {
			return;
		}
		foreach (ParticleSystem system in ParticleSystems) {
			system.Simulate(Time.unscaledDeltaTime, false, false);
		}
	}
}
