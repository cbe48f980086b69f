/*
 * Plays a video ad through the shared ad manager and refills the player's lives when the ad
 * reports success. If the ad is not ready, or it reports failure, an error modal is shown instead.
 */
using UnityEngine;
	
public static class KAAdForLives
{
	private static System.Action<UnityEngine.Advertisements.ShowResult> successCallback = null;
	private static System.Action<UnityEngine.Advertisements.ShowResult> failCallback = null;

	public static void WatchAd()
    {
        
        // Readiness is checked first, so an ad that has not loaded ends at the same error modal as
        // one that fails.
        if (DORVEZA.Advertisement.Manager.IsReady)
        {
            Debug.Log("OnWatchVideoPressed - IsReady, calling ShowAd");
			DORVEZA.Advertisement.Manager.ShowAd((success) =>
            {
				OnAdWatched();
			},
			(fail) =>
            {
				Debug.Log("======Advertisement failed");
                KAErrorModal.Present();
			}, null);
		}
        else
        {
            Debug.Log("Advertisement not ready");
            KAErrorModal.Present();
        }        
	}
    
    private static void OnAdWatched()
	{
		KALifeManager.GetLifeRefill();
	}
}
