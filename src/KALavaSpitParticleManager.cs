/*
 * Emits the named splash effect at a given point through the shared emitter, rotated -90 degrees
 * on x and y, but only while the persistent manager instance is present.
 */
using UnityEngine;
public class KALavaSpitParticleManager : PersistentInstance<KALavaSpitParticleManager>
{
	public static void CreateSplash(Vector3 position)
	{
		if (KALavaSpitParticleManager.Instance)
		{
			OmniEmitterManager.EmitWithData("SplashEffect", position, Quaternion.Euler(-90f, -90f, 0f));
		}
	}
}
