/*
 * Out-of-lives modal. It shows a countdown until lives recover and offers a rewarded ad, a life
 * refill, a full-game unlock and a Facebook free life. While it is open, audio is faded out, a
 * coroutine updates the label every second, and the notification settings popup may be scheduled
 * once. Each closing path sets modalCloseAction first; OnModalHide reports it as an
 * "out_of_lives_closed" event with the visible screen, then clears it. With IAP enabled, purchase
 * buttons log a failure and show an error modal; otherwise the reward is granted directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORVEZA.Extensions.TimeSpan_;
using UnityEngine.Advertisements;
using DORVEZA.Advertisement;
using DORVEZA.Analytics;
using Event = DORVEZA.Analytics.Event;
using Manager = DORVEZA.Analytics.Manager;
using SegmentationData = DORVEZA.Analytics.SegmentationData;
using Keys = DORVEZA.Analytics.GameSession.Keys;

public class KAOutOfLivesModal : DORVEZAModal
{
	public Text timeRemainingLabel;

	public Button adButton;
	public Button adLimitReachedButton;

	public AsyncUIElement refillButton;
	public AsyncUIElement unlimitedButton;

	public List<Button> newFBButtons = new List<Button>();
	public List<Button> nonNewFBButtons = new List<Button>();

	/// <summary>
	/// False when the language is Chinese or the Facebook free life has already been claimed.
	/// </summary>
	bool DisplayFacebookLifeButton
	{
		get 
		{ 
			return !DORVEZALanguage.IsChinese() && !KASettings.ConnectedWithFacebookForFreeLife; 
		}
	}

	/// <summary>
	/// Close reason for analytics; while it is empty or null, hiding sends no event.
	/// </summary>
	private string modalCloseAction = string.Empty;

	protected override void OnAwake()
	{
		// Set up on Awake as well, so the buttons are right before the first show; OnModalShow
		// repeats it in case the conditions changed.
		SetFBButtons(DisplayFacebookLifeButton);
		UpdateAdButton();
	}

	void OnDestroy()
	{
	}

	protected override void OnModalShow()
	{
		SetFBButtons(DisplayFacebookLifeButton);
		UpdateTimeRemainingLabel();
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
		KALocalizedScreenHelper.UpdateLocalizedImages(this);
		UpdateAdButton();

		KASoundManager.FadeAudio(0);
		// Started by name so that OnModalHide can stop it by the same name, which is how Unity
		// stops a coroutine started from a string.
		StartCoroutine("UpdateTimeRemainingLoop");

		// The popup is scheduled only until the notification modal has been presented once,
		// because presenting it sets HasBeenDisplayed.
		if (KANotificationSettingsModal.HasBeenDisplayed == false)
			StartShowNotificationSettingsPopup();
	}

	protected override void OnModalHide()
	{
		Debug.Log("modalCloseAction:" + modalCloseAction);
		if (!string.IsNullOrEmpty(modalCloseAction))
		{
			SendActionAnalytics();
			// Cleared so a later hide without a new action sends nothing.
			modalCloseAction = null;
		}
		KASoundManager.FadeAudio(1);

		// Stopped only while lives are still recovering; otherwise the loop has already ended on
		// its own.
		if (KALifeManager.IsRecovering)
			StopCoroutine("UpdateTimeRemainingLoop");
	}

	public override void OnCloseClicked()
	{
		modalCloseAction = KANO.Event.OutOfLives_CloseModal;

		OnModalCancelled();

		Hide(false);
	}

	private void SendActionAnalytics(string optionalActionOverride = null)
	{
		// An explicit override wins; callers in this class pass none, so the stored action is
		// used.
		var action = optionalActionOverride != null ? optionalActionOverride : modalCloseAction;
		// Checked in the order menu, pause, end screen; the first visible one is reported, else
		// "unknown".
		var screen = GetActiveScreen();
		Manager.LogEvent("out_of_lives_closed", 
			new SegmentationData(
			"action", action,
			"screen", screen));
		
		Debug.LogFormat("SendActionAnalytics: ({0}=>{1})", screen, action);
	}

	private string GetActiveScreen()
	{
		if (GLTUI.IsScreenVisible<KAMainMenuScreen>())
		{
			return "menu";
		}
		if (GLTUI.IsScreenVisible<KAPauseScreen>())
		{
			return "pause";
		}
		if (GLTUI.IsScreenVisible<KAEndScreenOverlay>())
		{
			return "endscreen";
		}
		return "unknown";
	}
	
	protected void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// Going to the background counts as quitting: the action is recorded, then the hide
			// reports it.
			modalCloseAction = KANO.Event.OutOfLives_QuitApp;
			Hide(true);
		}
	}

	void UpdateAdButton()
	{
		// Usable only when ads are allowed and one is ready; otherwise the limit-reached button
		// takes its place.
		adButton.interactable = DORVEZA.Advertisement.Manager.CanWatchAds && DORVEZA.Advertisement.Manager.IsReady;

		if (adButton.interactable == false) 
		{
			adButton.gameObject.SetActive(false);
			adLimitReachedButton.gameObject.SetActive(true);
		} 
		else 
		{
			adButton.gameObject.SetActive(true);
			adLimitReachedButton.gameObject.SetActive(false);
		}
	}

	void SetFBButtons(bool isFirstFB)
	{
		foreach (var button in newFBButtons)
			SetButtonVisible(button, isFirstFB);

		foreach (var button in nonNewFBButtons)
			SetButtonVisible(button, !isFirstFB);
	}

	void SetButtonVisible(Button button, bool isVisible)
	{
		button.gameObject.SetActive(isVisible);
		// Hidden buttons are also scaled to zero, and shown ones restored to full size.
		button.gameObject.transform.localScale = isVisible ? Vector3.one : Vector3.zero;
	}

	IEnumerator UpdateTimeRemainingLoop()
	{
		// A negative time means all lives are already back, so the modal closes as LivesRestored.
		// At zero or above, the loop runs until IsRecovering turns false.
		if (KALifeManager.TimeUntilAllLivesRecovered.TotalSeconds < 0)
		{
			modalCloseAction = KANO.Event.OutOfLives_LivesRestored;

			Hide(true);
		}
		else
		{	
			while(KALifeManager.IsRecovering)
			{
				// The label was already set once in OnModalShow; the loop refreshes it one second
				// after each wait.
				yield return new WaitForSeconds(1);
				UpdateTimeRemainingLabel();
			}
		}
	}

	void UpdateTimeRemainingLabel()
	{
		timeRemainingLabel.text = KALifeManager.TimeUntilAllLivesRecovered.ToNotatedHHMMSSString();
		// Ad availability is re-checked on every tick, so the ad button can appear or disappear
		// while the modal is open.
		UpdateAdButton();
	}
	
	public void OnWatchVideoPressed()
	{
		Debug.Log("OnWatchVideoPressed");

		if (DORVEZA.Advertisement.Manager.IsReady)
		{
			Debug.Log("OnWatchVideoPressed - IsReady, calling ShowAd");

			// The modal closes right after the ad starts, not when it ends; only OnSuccess grants
			// the life, and a failure just logs. The close is reported as WatchAd either way.
			DORVEZA.Advertisement.Manager.ShowAd(
				OnSuccess: success => 
				{
					OnVideoWatched();
				},
				OnFailure: fail =>
				{
					Debug.Log("======Advertisement failed");
				});

			modalCloseAction = KANO.Event.OutOfLives_WatchAd;

			Hide(true);
		} 
		else
		{
			Debug.Log("Advertisement not ready");
		}
	}

	void OnVideoWatched()
	{
		Debug.Log("OnVideoWatched");

		// Each successful ad grants one life.
		KALifeManager.GetFreeLife();

		var adWatchedEvent =  
			new Event(DORVEZA.Advertisement.Keys.AdWatched, count: 1);
		Manager.LogEvent(adWatchedEvent, GetSegmentationData());

		if (KALifeManager.HasAllLives)
			Hide(false); // If we watch 2 videos at once it's possible to already have all lives, in which case we should close the modal
	}

	private SegmentationData GetSegmentationData()
	{
		// Lives used, modal shows, games and sessions are grouped into ranges by
		// Util.GroupAsRange; the two ad counts are sent unchanged.
		return new SegmentationData(
			KANO.Stat.TotalLivesUsed, 		Util.GroupAsRange(KAStats.TotalLivesUsed, 5, 10),
			KANO.Stat.LifeModalShowCount,   Util.GroupAsRange(KAStats.LifeModalShowCount, 5, 5),
			
			DORVEZA.Advertisement.Keys.AdsWatchedToday, 			DORVEZA.Advertisement.Manager.TotalAdsWatchedToday,
			DORVEZA.Advertisement.Keys.AdsWatchedTotal, 			DORVEZA.Advertisement.Manager.TotalAdsWatched,
			
			Keys.TotalGameCount, 		Util.GroupAsRange(GameSession.TotalGameCount, 5, 100),
			Keys.TotalSessionCount,		Util.GroupAsRange(GameSession.TotalSessionCount, 5, 0)
			);
	}

	public void OnRefillPressed()
	{
		if (KANO.IAP.Enabled)
		{
			// With IAP enabled no purchase is made: loading is switched on and straight off, the
			// failure is logged, the modal closes as Refill_Failed and the error modal opens.
			refillButton.SetIsLoading(true);
			refillButton.SetIsLoading(false);
			Debug.Log("[IAP] PurchaseLifeRefill FAILED");
			modalCloseAction = KANO.Event.OutOfLives_Refill_Failed;
			Hide(true);
			KAErrorModal.Present();		
		}
		else
		{
			// With IAP disabled, the refill is granted straight away.
			OnRefillComplete();
		}
	}

	void OnRefillComplete() 
	{
		KALifeManager.GetLifeRefill();

		Manager.LogIAP(1, KANO.IAP.Product.LifeRefill, DORVEZA.Analytics.Keys.IAP.ContentType_Consumeable, DORVEZA.Analytics.Keys.IAP.Currency_USD, GetSegmentationData());

		modalCloseAction = KANO.Event.OutOfLives_Refill_Passed;

		// The modal stays open if the refill did not bring lives to full.
		if (KALifeManager.HasAllLives)
			Hide(false);
	}

	public void CheatRestoreLives()
	{
		// Works only in debug builds.
		if (KANO.Build.IsDebug)
		{
			KALifeManager.GetLifeRefill();
			if (KALifeManager.HasAllLives)
				Hide(false);
		}
	}

	protected override void OnModalCancelled()
	{
	}


	public void OnUnlockPressed()
	{
		if (KANO.IAP.Enabled)
		{
			unlimitedButton.SetIsLoading(true);
			unlimitedButton.SetIsLoading(false);
			Debug.Log("[IAP] PurchaseLifeRefill FAILED");
			modalCloseAction = KANO.Event.OutOfLives_Premium_Failed;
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
		// The unlock is logged, recorded as the close action, applied, and the modal always
		// closes.
		Manager.LogIAP(3, KANO.IAP.Product.FullGame, DORVEZA.Analytics.Keys.IAP.ContentType_Purchase, DORVEZA.Analytics.Keys.IAP.Currency_USD, GetSegmentationData());

		modalCloseAction = KANO.Event.OutOfLives_Premium_Passed;
		KASettings.UnlockFullGame();
		Hide(false);
	}

	public void OnFBLifePressed()
	{
		// Only records that the Facebook login screen should return here; no login is started in
		// this method.
		if (KASettings.ConnectedWithFacebookForFreeLife == false)
		{
			// Set close method so we go back to the life modal afterward
			KAStats.FacebookLoginScreen = KANO.Screen.OutOfLives;
		} 
		else
		{
			Debug.Log("Already claimed free life");
		}
	}

	public static void Present()
	{
		// Counted before the screen is presented, so the segmentation data already includes this
		// showing.
		KAStats.LifeModalShowCount++;

		DORVEZAScreen.Present<KAOutOfLivesModal>(
			"OutOfLivesModal", 
			delegate(DORVEZAScreen screen) { 
				screen.Show(false);
				Debug.Log(string.Concat("SHow me this screen," , screen));
				return; 
			} );
	}

	private void StartShowNotificationSettingsPopup()
	{
		StartCoroutine(ShowNotificationSettingsPopup());
	}

	private void CancelShowNotificationSettingsPopup()
	{
		StopCoroutine(ShowNotificationSettingsPopup());
		KASettings.DisplayNotificationSettingsModalOnGameComplete = false;
	}

	private IEnumerator ShowNotificationSettingsPopup()
	{
		// The popup appears 0.8 seconds after the modal opens.
		yield return new WaitForSeconds(0.8f);
		Debug.Log("ShowNotificationSettingsPopup..");
		// Runs only if the player enables notifications in that modal: it hides the modal, clears
		// the game-complete popup flag and sets up life notifications.
		KANotificationSettingsModal.Present( () =>
		                                    { 
			GLTUI.LazySetVisible<KANotificationSettingsModal>(false); 
			KASettings.DisplayNotificationSettingsModalOnGameComplete = false;
			KALifeManager.SetupLifeNotifications();
		});
	}

	public void OnLoginStateChange(bool isLoggedIn)
	{
		// A login change can affect whether the free life is claimed, so the Facebook buttons are
		// re-evaluated.
		SetFBButtons(DisplayFacebookLifeButton);
	}
}
