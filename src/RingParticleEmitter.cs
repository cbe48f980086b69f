/*
 * Puffs a ring of particles: each Emit places particleCount particles evenly round a circle of
 * radius in this object's horizontal (local XZ) plane, all moving outward at speed.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class RingParticleEmitter : MonoBehaviour {
	public int particleCount = 16;
	public float radius = 0.5f;
	public float speed = 2f;

	public void Emit() {
		ParticleSystem system = GetComponent<ParticleSystem>();
		int start = system.particleCount;
		system.Emit(particleCount);

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
		int count = system.GetParticles(particles);
		bool world = system.simulationSpace == ParticleSystemSimulationSpace.World;

		for (int i = start; i < count; i++) {
			float angle = (i - start) * Mathf.PI * 2f / particleCount;
			Vector3 direction = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
			if (world) {
				particles[i].position = transform.TransformPoint(direction * radius);
				particles[i].velocity = transform.TransformDirection(direction) * speed;
			} else {
				particles[i].position = direction * radius;
				particles[i].velocity = direction * speed;
			}
		}
		system.SetParticles(particles, count);
	}
}
