/*
 * Fireball form of a shape. It always reports IsFireball, and visibility toggles its particle
 * emission and face sprite.
 */
using UnityEngine;

[RequireComponent(typeof(DORVEZAAudioSource))]
public class CHFireBall : CHShape
{
	public DORVEZAAudioSource audioSource;
	public ParticleSystem fireballParticleSystem;
	public SpriteRenderer fireballFace;
	
	public override bool IsFireball { get { return true; } }

	public override void Setup()
	{
		isFireball = true;
		startRotation = transform.localRotation;
	}

	public override void OnBurn ()
	{
		SetEmotion(CHMonsterEmotion.Default, false);
	}

	public override void SetVisible(bool visible)
	{
		fireballParticleSystem.enableEmission = visible;
		fireballFace.enabled = visible;

		// Hiding fades the looping audio only if it is playing; showing plays it only when sound
		// effects are enabled.
		if (!visible && audioSource.IsPlaying)
		{
			audioSource.FadeOut(0.8f);
		}

		if (visible && KASettings.SoundEffects)
		{
			audioSource.Play();
		}
	}
}
