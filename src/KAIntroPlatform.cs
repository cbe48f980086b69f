/*
 * Plays the intro platform animation with its falling particles; on completion it signals the game
 * manager, hides the pieces and destroys the platform.
 */
using UnityEngine;
using System.Collections.Generic;

public class KAIntroPlatform : MonoBehaviour
{
	public ParticleAutoDestroy fallParticleSystem;
	public KAIntroPlatformAnimationHandler animationHandler;
	
	public List<Renderer> platformPieces = new List<Renderer>();

	public void RunAnimation()
	{
		animationHandler.Play ();
		fallParticleSystem.Play ();
	}

	public void OnAnimationComplete()
	{
		CHGameManager.TriggerOnIntroFinished();

		if(fallParticleSystem != null && fallParticleSystem.gameObject != null)
		{
			// Unparenting keeps the particle system from being destroyed together with this
			// GameObject.
			fallParticleSystem.transform.SetParent(null);
		}
		Destroy(gameObject, 0.81f);
		SetPiecesVisible(false);
	}

	void SetPiecesVisible(bool isVisilble)
	{
		foreach(Renderer r in platformPieces)
		{
			r.enabled = isVisilble;
		}
	}
}
