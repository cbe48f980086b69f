/*
 * Confirms quitting to the main menu. The modal hides itself only in the callback given to
 * CHGameManager.QuitToMainMenu, so it stays up until that callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DORVEZA;
using DORVEZA.UI;

public class KAQuitGameModal : DORVEZAModal
{
	public void OnQuitClicked()
	{
		CHGameManager.QuitToMainMenu(delegate() {
			Hide(true);
		});
	}

	public static void Present()
	{
		DORVEZAScreen.Present<KAQuitGameModal>(
			"QuitGameModal",
			delegate(DORVEZAScreen screen) { screen.Show(false); return; } );
	}

	protected override void OnModalShow()
	{
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
	}
}
