/*
 * Fills the particle system once with 35 star particles placed inside a shrunk, flattened copy of
 * the object's scale, with stars higher up made more opaque. Generation waits for the first
 * Update, so Start has already set up the scale.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class KABackgroundStarParticleController : MonoBehaviour
{
	private Transform _transform;
	private Vector3 _scale;

	private bool gen = true;

	private void Start ()
	{
		_transform = transform;
		_scale = _transform.localScale;
		// The zeroed z and the 45% x and y become the extents passed to the random position.
		_scale.z = 0f;
		_scale.x *= 0.45f;
		_scale.y *= 0.45f;
	}

	private void Update ()
	{
		if (gen)
		{
			gen = false;
			GenerateParticles();
		}
	}

	public void GenerateParticles()
	{
		int numberOfStars = 35;

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[numberOfStars];

		for (int i = 0; i < numberOfStars; i++)
		{
			ParticleSystem.Particle newParticle = new ParticleSystem.Particle();
			newParticle.position = DORVEZARandom.Vector3(_scale);
			newParticle.size = DORVEZARandom.Spread(.8f, .2f);
		    // Alpha rises with height: y of 0 gives 50 and y equal to _scale.y gives 255. Lerp
		    // clamps, so a negative y stays at 50.
		    newParticle.color = new Color32(255, 255, 255, (byte)Mathf.Lerp(50, 255, newParticle.position.y / _scale.y));
			newParticle.lifetime = 10;
			newParticle.randomSeed = 0;
			newParticle.rotation = 45;
			newParticle.startLifetime = 10;

			particles[i] = newParticle;
		}

		GetComponent<ParticleSystem>().SetParticles(particles, numberOfStars);
	}
}
