/*
 * Runs the countdown after unpausing. The game-unpaused event shows this screen. OnShow takes a
 * number from a pool, parents it to the container at its origin and sets its completion callback.
 * When the countdown ends, the callback hides the screen and raises the countdown-complete event.
 */
using UnityEngine;
using DORVEZA.UI;
using DORVEZA.Extensions.UGUI_;

public class KACountdownScreen : DORVEZAScreen
{
	public KACountdownNumber countdownNumberPrefab;

	PrefabPool<KACountdownNumber> countdownNumberPool;

	public override void OnLoad()
	{
		DORVEZAGameEventManager.GameUnpaused += OnUnpause;

		// The pool is created here, so OnShow depends on OnLoad having run first.
		countdownNumberPool = new PrefabPool<KACountdownNumber>(countdownNumberPrefab);
	}

	void OnDestroy()
	{
		DORVEZAGameEventManager.GameUnpaused -= OnUnpause;
	}

	protected override void OnShow()
	{
		KACountdownNumber countdownNumber = countdownNumberPool.GetInstance();

		container.AddChild(countdownNumber.Widget);

		countdownNumber.transform.localPosition = Vector3.zero;

		countdownNumber.SetCallback(()=>
		{
			Hide(true);

			DORVEZAGameEventManager.TriggerGameUnpauseCountdownComplete();
		});
	}

	void OnUnpause()
	{
		Show(true); 
	}
}
