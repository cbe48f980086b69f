/*
 * Plays the particle systems on this object and its children and, once they have all stopped and
 * their last particles are gone, destroys the object.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour {
	private ParticleSystem[] particleSystems;
	private bool isPlaying;

	public void Play() {
		particleSystems = GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem system in particleSystems) {
			system.Play(false);
		}
		isPlaying = true;
	}

	void Update() {
		if (!isPlaying) {
			return;
		}
		foreach (ParticleSystem system in particleSystems) {
			if (system != null && !system.isStopped) {
				return;
			}
		}
		isPlaying = false;
		Destroy(gameObject);
	}
}
