/*
 * Settings modal that hides the main menu while open and shows it again on hide. It sets the
 * music-toggle screen to Settings and routes buttons to language selection and external pages.
 * Present shows it and scrolls its list to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using DORVEZA;
using DORVEZA.UI;

public class KASettingsScreen : DORVEZAModal
{
	public AsyncUIElement restorePurchasesButton;

	protected override void OnModalShow()
	{
		GLTUI.LazySetVisible<KAMainMenuScreen>(false);

		KAStats.MusicToggleScreen = KANO.Screen.Settings;
	}

	protected override void OnModalHide()
	{
		GLTUI.LazySetVisible<KAMainMenuScreen>(true);
	}

	public static void Present()
	{
		DORVEZAScreen.Present<KASettingsScreen>(
			"SettingsMenu",
			delegate(DORVEZAScreen screen) {
				screen.Show(true);

				// The list is reset to the top after showing, so each opening starts at the first
				// setting.
				var scrollRect = screen.GetComponentInChildren<ScrollRect>();
				scrollRect.verticalNormalizedPosition = 1f;
				return;
			} );

	}

	public void OnRestorePurchasesPressed()
	{
		// Loading is switched on and immediately off again; nothing is restored in between.
		restorePurchasesButton.SetIsLoading(true);

		restorePurchasesButton.SetIsLoading(false);
	}

	public void OnFacebookButtonPressed()
	{
		DORVEZAOpenURL.OpenFacebookProfile("FACEBOOK_PAGE_ID");
	}

	public void OnTwitterButtonPressed()
	{
		DORVEZAOpenURL.OpenTwitterProfile("studio_handle");
	}

	public void OnLanguageButtonPressed()
	{
		KASelectLanguageModal.Present();
	}

	public void OnMoreGamesPressed() 
	{
		Application.OpenURL("http://moregames.example/");
	}
}
