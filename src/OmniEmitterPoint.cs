/*
 * A named particle emitter in the scene. On waking it registers with OmniEmitterManager under
 * effectName (its GameObject's name when left empty); each emission moves it to the asked place and
 * emits emitCount particles from its particle systems (its own and its children's). While the
 * component is enabled its particle systems also play, so a looping one (fireworks) runs only then.
 */
using UnityEngine;

public class OmniEmitterPoint : MonoBehaviour {
	public string effectName = "";
	public int emitCount = 20;

	private ParticleSystem[] particleSystems;

	private string EffectName {
		get { return string.IsNullOrEmpty(effectName) ? gameObject.name : effectName; }
	}

	private ParticleSystem[] ParticleSystems {
		get {
			if (particleSystems == null) {
				particleSystems = GetComponentsInChildren<ParticleSystem>(true);
			}
			return particleSystems;
		}
	}

	void Awake() {
		OmniEmitterManager.Register(EffectName, this);
	}

	void OnDestroy() {
		OmniEmitterManager.Unregister(EffectName, this);
	}

	void OnEnable() {
		foreach (ParticleSystem system in ParticleSystems) {
			system.Play(false);
		}
	}

	void OnDisable() {
		foreach (ParticleSystem system in ParticleSystems) {
			system.Stop(false);
		}
	}

	public void Emit(Vector3 position, Quaternion rotation) {
		transform.position = position;
		transform.rotation = rotation;
		foreach (ParticleSystem system in ParticleSystems) {
			system.Emit(emitCount);
		}
	}
}
