/*
 * Drives a lava spit projectile. It resets its particle systems at spawn. It turns the tail on
 * from the first Update, and it watches the y position each frame for a downward crossing of
 * splashY. On that crossing it may emit a splash, then after a delay moves out of the way and
 * returns itself to the pool.
 */
using UnityEngine;
using System.Collections;
public class KALavaSpit : MonoBehaviour
{
	public ParticleSystem tailSystem;

	public ParticleSystem headSystem;

	private float previousY = 999f;

	private float newY = 999f;

	private float splashY = -1000f;

	/// <summary>
	/// Cleared once the crossing fires, so the splash and cleanup happen a single time per life.
	/// </summary>
	private bool exists = true;

	private void Start()
	{
		OnSpawn();
	}

	private void OnSpawn()
	{
		previousY = base.transform.position.y;
		exists = true;
		tailSystem.enableEmission = false;
		tailSystem.Clear();
		tailSystem.Play();
		headSystem.Clear();
		headSystem.Play();
	}

	private void OnDespawn()
	{
		tailSystem.Stop();
		headSystem.Stop();
		exists = false;
		tailSystem.enableEmission = false;
	}

	private void Update()
	{
		if (exists)
		{
			tailSystem.enableEmission = true;
			newY = base.transform.position.y;
			// -1 from the helper is treated as a downward crossing of splashY between last frame's
			// y and this frame's y.
			if (DORVEZAMath.DidTransitionDirection(previousY, newY, splashY) == -1)
			{
				exists = false;
				// Splashes only appear in the menu state and only while the splash manager exists;
				// cleanup runs either way.
				if (KAGameStateManager.IsMenu && PersistentInstance<KALavaSpitParticleManager>.Exists)
				{
					KALavaSpitParticleManager.CreateSplash(base.transform.position);
				}
				Cleanup(0.5f);
			}
			previousY = newY;
		}
	}

	private void Cleanup(float delay)
	{
		StartCoroutine(CleanupWithDelay(delay));
	}

	private IEnumerator CleanupWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		// Parks the object 50 units below the splash line before handing it back to the pool.
		base.transform.position = new Vector3(0f, splashY - 50f, 0f);
		PrefabPool.Destroy(base.gameObject, Time.deltaTime);
	}
}
