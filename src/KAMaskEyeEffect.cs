/*
 * Turns the beam and glow particle systems of one mask eye on or off together.
 */
using UnityEngine;

public class KAMaskEyeEffect : MonoBehaviour 
{
	public ParticleRealtimeAnimator eyeBeamParticleSystem;
	public ParticleRealtimeAnimator eyeGlowParticleSystem;
	
	public void SetEnabled(bool isEnabled)
	{
		SetParticleSystemEnabled(ref eyeBeamParticleSystem, isEnabled);
		SetParticleSystemEnabled(ref eyeGlowParticleSystem, isEnabled);
	}
	
	/// <summary>
	/// Always stops and clears first, so enabling restarts the effect from empty; a missing system
	/// is skipped.
	/// </summary>
	private void SetParticleSystemEnabled(ref ParticleRealtimeAnimator particleAnimator, bool isEnabled)
	{
		if(particleAnimator != null)
		{
			particleAnimator.Stop();
			particleAnimator.Clear();
			
			if(isEnabled)	particleAnimator.Play();
		}
	}
	
	void OnDestroy ()
	{

	}
}
