/*
 * Throws up a burst of stone particles tinted particleColor (set by the caller before each Emit,
 * e.g. to the colour of the platform piece that was hit).
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class StoneParticleEmissionController : MonoBehaviour {
	public Color particleColor = Color.white;
	public int emitCount = 8;

	public void Emit() {
		ParticleSystem system = GetComponent<ParticleSystem>();
		system.startColor = particleColor;
		system.Emit(emitCount);
	}
}
