/*
 * Asks the player to enable notifications. When the app comes back from the background after the
 * enable button was pressed and notifications are on, it runs the callback given to Present once.
 * Present also stores a persisted flag saying the modal has been shown, and hiding drops the
 * callback.
 */
using UnityEngine;
using DORVEZA;
using DORVEZA.UI;

public class KANotificationSettingsModal : DORVEZAModal
{
	private static readonly string kHasBeenDisplayed = "notification_modal_displayed";

	public delegate void NotificationsEnabledCallback();

	public static bool HasBeenDisplayed
	{
		get
		{
			return DORVEZABasicData.GetBool(kHasBeenDisplayed);
		}
		
		set
		{
			DORVEZABasicData.SetBool(kHasBeenDisplayed, value);
			// Saved at once so the flag survives even if the app is closed right after.
			DORVEZABasicData.Save();
		}
	}

	bool didEnterBackground;
	bool enablePressed;
	NotificationsEnabledCallback enabledCallback;

	public void OnNotificationEnablePressed()
	{
		enablePressed = true;

		// The result is not read here; it is checked when the app resumes, in OnApplicationPause.
		GLTiOSNativeCall.RegisterNotifications();
	}

	void OnApplicationPause(bool isPaused)
	{
		// Only a pause followed by a resume triggers the check. enablePressed is cleared on every
		// resume, so the enable press must come before that same trip to the background.
		if (didEnterBackground == true && isPaused == false)
			CheckReturnNotificationStatus();

		if (isPaused == false)
			enablePressed = false;

		didEnterBackground = isPaused;
	}

	protected override void OnModalHide()
	{
		enabledCallback = null;
	}

	protected override void OnModalShow()
	{
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
	}
	
	void CheckReturnNotificationStatus()
	{
		if (enablePressed && DORVEZA.Notify.Manager.NotificationsEnabled && enabledCallback != null)
		{
			enabledCallback();
			// Cleared so the callback runs at most once per presentation.
			enabledCallback = null;
		}
	}

	public static void Present(NotificationsEnabledCallback callback = null)
	{
		DORVEZAScreen.Present<KANotificationSettingsModal>(
			"NotificationSettingsModal",
			delegate(DORVEZAScreen screen) {
			screen.Show(false);
			// The callback is stored only if the presented screen really is this modal.
			var modal = screen as KANotificationSettingsModal;
			if (modal != null)
				modal.enabledCallback = callback;

			HasBeenDisplayed = true;
			return;
		} );
	}
}
