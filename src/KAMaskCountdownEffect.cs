/*
 * Lights up more mask particle effects as the remaining bounces fall. It plays the first few
 * systems for a given count. It stops and clears all of them on game over, and only stops them on
 * game end.
 */
using UnityEngine;
public class KAMaskCountdownEffect : MonoBehaviour
{
	public ParticleSystem[] maskLightEffects;

	private void Awake()
	{
		DORVEZAGameEventManager.GameOver += HandleGameOver;
		CHGameManager.OnGameEnd += Stop;
	}

	private void OnDestroy()
	{
		DORVEZAGameEventManager.GameOver -= HandleGameOver;
		CHGameManager.OnGameEnd -= Stop;
	}

	private void HandleGameOver()
	{
		ClearEffect();
	}

	private void ClearEffect()
	{
		Stop();
		Clear();
	}

	public void SetBouncesRemaining(int bouncesRemaining)
	{
		// Example: 2 bounces left with 4 effects gives a count of 2, so systems 0 and 1 play; 4 or
		// more left gives 0.
		int count = Mathf.Clamp(4 - bouncesRemaining, 0, maskLightEffects.Length);
		for (int i = 0; i < count; i++)
		{
			// Systems already playing are left alone, and systems past the count are never stopped
			// here.
			PlaySystemIfNotPlaying(i);
		}
	}

	private void PlaySystemIfNotPlaying(int index)
	{
		if (maskLightEffects.Length > index && index >= 0)
		{
			ParticleSystem particleSystem = maskLightEffects[index];
			if (particleSystem && !particleSystem.isPlaying)
			{
				particleSystem.Play();
			}
		}
	}

	public void Stop()
	{
		for (int i = 0; i < maskLightEffects.Length; i++)
		{
			maskLightEffects[i].Stop();
		}
	}

	public void Clear()
	{
		for (int i = 0; i < maskLightEffects.Length; i++)
		{
			maskLightEffects[i].Clear();
		}
	}
}
