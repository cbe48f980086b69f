/*
 * Plays one-shot particle effects by name. Each OmniEmitterPoint in a scene registers itself here
 * under its effect name; EmitWithData moves that point to the given place and makes it emit.
 */
using UnityEngine;
using System.Collections.Generic;

public static class OmniEmitterManager {
	private static Dictionary<string, OmniEmitterPoint> emitters = new Dictionary<string, OmniEmitterPoint>();

	public static void Register(string effectName, OmniEmitterPoint emitter) {
		emitters[effectName] = emitter;
	}

	public static void Unregister(string effectName, OmniEmitterPoint emitter) {
		OmniEmitterPoint registered;
		if (emitters.TryGetValue(effectName, out registered) && registered == emitter) {
			emitters.Remove(effectName);
		}
	}

	// Emits at the position, keeping the emitter's own rotation.
	public static void EmitWithData(string effectName, Vector3 position) {
		OmniEmitterPoint emitter = GetEmitter(effectName);
		if (emitter != null) {
			emitter.Emit(position, emitter.transform.rotation);
		}
	}

	public static void EmitWithData(string effectName, Vector3 position, Quaternion rotation) {
		OmniEmitterPoint emitter = GetEmitter(effectName);
		if (emitter != null) {
			emitter.Emit(position, rotation);
		}
	}

	private static OmniEmitterPoint GetEmitter(string effectName) {
		OmniEmitterPoint emitter;
		if (!emitters.TryGetValue(effectName, out emitter) || emitter == null) {
			emitters.Remove(effectName);
			Debug.LogWarning("OmniEmitterManager: no emitter named '" + effectName + "'");
			return null;
		}
		return emitter;
	}
}
