/*
 * Throws rocks while god mode is on: its emitter plays while CHGameManager.GodModeEnabled and the
 * component is enabled (KAGodRockController enables it in the Game state only). Reset stops and
 * clears the rocks of every instance for a new round.
 */
using UnityEngine;

public class KAGodRocks : MonoBehaviour {
	public ParticleSystem rockEmitter;

	void Update() {
		if (CHGameManager.GodModeEnabled) {
			if (!rockEmitter.isPlaying) {
				rockEmitter.Play();
			}
		} else if (rockEmitter.isPlaying) {
			rockEmitter.Stop();
		}
	}

	void OnDisable() {
		if (rockEmitter != null) {
			rockEmitter.Stop();
		}
	}

	public static void Reset() {
		foreach (KAGodRocks godRocks in FindObjectsOfType<KAGodRocks>()) {
			godRocks.rockEmitter.Stop();
			godRocks.rockEmitter.Clear();
		}
	}
}
