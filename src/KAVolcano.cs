/*
 * Plays a volcano eruption. Each call starts every assigned particle system and a physics burst.
 * It also flashes the light from 5 down to 1 with a QuadOut ease over one second, plays the
 * eruption sound and shakes the camera rig. Unassigned particle systems, spawner and light are
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;
public class KAVolcano : MonoBehaviour
{
	public List<ParticleSystem> eruptParticleSystems;

	public DORVEZAPhysicsSpawner eruptPhysSpawner;

	public Light eruptLight;

	public GameObject camSpin;

	private DORVEZATimer volcanoLightTimer;

	public void OnErupt()
	{
		foreach (ParticleSystem eruptParticleSystem in eruptParticleSystems)
		{
			if (eruptParticleSystem)
			{
				eruptParticleSystem.Play();
			}
		}
		if (eruptPhysSpawner)
		{
			eruptPhysSpawner.SpawnBurst();
		}
		// Any earlier light timer is invalidated and its reference cleared before a new one is set
		// up.
		if (volcanoLightTimer != null)
		{
			volcanoLightTimer.Invalidate();
			volcanoLightTimer = null;
		}
		if (eruptLight)
		{
			DORVEZATimer.Reuse(ref volcanoLightTimer, 1f, delegate
			{
				eruptLight.intensity = 1f;
			}, delegate(DORVEZATimer timer)
			{
				// Intensity starts at 5 and eases to 1, the same value the completion callback
				// sets.
				eruptLight.intensity = Mathf.Lerp(5f, 1f, DORVEZAEase.QuadOut(timer.Progress));
			});
		}
		KASoundManager.Play(KASoundEvent.Menu_Eruption);
		// Shakes camSpin by 0.4 on each axis for 0.5 s.
		iTween.ShakePosition(camSpin, Vector3.one * 0.4f, 0.5f);
	}
}
