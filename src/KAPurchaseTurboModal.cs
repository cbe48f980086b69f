/*
 * Offers the full-game unlock as a modal, fading audio out while it is open and back in on hide.
 * With IAP enabled, pressing unlock only toggles the loading state, logs a failure, closes and
 * shows the error modal. Otherwise it logs the purchase, unlocks the full game and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DORVEZA;
using DORVEZA.Analytics;
using Util = DORVEZA.Analytics.Util;
using DORVEZA.UI;

public class KAPurchaseTurboModal : DORVEZAModal
{
	public AsyncUIElement unlimitedButton;

	public static void Present()
	{
		DORVEZAScreen.Present<KAPurchaseTurboModal>(
			"PurchaseTurboModal",
			delegate(DORVEZAScreen screen) { screen.Show(false); return; } );
	}

	protected override void OnModalShow()
	{
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);

		KASoundManager.FadeAudio(0);
	}
	
	protected override void OnModalHide()
	{
		KASoundManager.FadeAudio(1);
	}

	public void OnUnlockPressed()
	{
		if (KANO.IAP.Enabled)
		{
			// Loading is switched on and straight off; no purchase request is made on this path.
			unlimitedButton.SetIsLoading(true);
			unlimitedButton.SetIsLoading(false);
			Debug.Log("[IAP] PurchaseLifeRefill FAILED");
			Hide(true);
			KAErrorModal.Present();		
		}
		else
		{
			OnUnlockComplete();
		}
	}
	
	void OnUnlockComplete()
	{
		Manager.LogIAP(3, KANO.IAP.Product.FullGame, Keys.IAP.ContentType_Purchase, Keys.IAP.Currency_USD, GetSegmentationData());
		// The unlock is logged before it is applied, and the modal then closes whatever the
		// result.
		KASettings.UnlockFullGame();
		Hide(true);
	}

	private SegmentationData GetSegmentationData()
	{
		// Uses the same keys and groupings as KAOutOfLivesModal, so both purchase events carry
		// matching segmentation.
		return new SegmentationData(
			KANO.Stat.TotalLivesUsed, 		Util.GroupAsRange(KAStats.TotalLivesUsed, 5, 10),
			KANO.Stat.LifeModalShowCount,   Util.GroupAsRange(KAStats.LifeModalShowCount, 5, 5),
			
			DORVEZA.Advertisement.Keys.AdsWatchedToday, 			DORVEZA.Advertisement.Manager.TotalAdsWatchedToday,
			DORVEZA.Advertisement.Keys.AdsWatchedTotal, 			DORVEZA.Advertisement.Manager.TotalAdsWatched,
			
			GameSession.Keys.TotalGameCount, 		Util.GroupAsRange(GameSession.TotalGameCount, 5, 100),
			GameSession.Keys.TotalSessionCount,		Util.GroupAsRange(GameSession.TotalSessionCount, 5, 0)
			);
	}
}
