/*
 * Raises OnLoadComplete when this singleton starts, and lets a menu screen aim its play-button
 * rotators at camSpin before enabling them.
 */
using UnityEngine;

public class KALoadingComplete : Singleton<KALoadingComplete>
{

	public delegate void KALoadingEvent();
	public static event KALoadingEvent OnLoadComplete;
	public Transform camSpin;
	private void Start()
	{
		Debug.Log("LOADING COMPLETE", gameObject);
		if (OnLoadComplete != null)
		{
			OnLoadComplete();
		}
	}

	public static void SetupMenuScreen(KAMainMenuScreen menuScreen)
	{
		foreach (KAPlayButtonRotator rotator in menuScreen.playButtonRotators)
		{
			rotator.SetTarget(Instance.camSpin);
			rotator.enabled = true;
		}
	}
}
