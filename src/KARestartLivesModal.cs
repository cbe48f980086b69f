/*
 * Confirms a restart: the modal hides, the pause screen is fetched and hidden, then a game restart
 * is triggered.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using DORVEZA;
using DORVEZA.UI;

public class KARestartLivesModal : DORVEZAModal
{
	public Text bodyText;

	public void OnRestartClicked()
	{
		Hide(false);
		GLTUI.LazyGet<KAPauseScreen>(delegate(DORVEZAScreen screen) { screen.Hide(false); return; } );
		CHGameManager.TriggerGameRestart();
	}

	public static void Present()
	{
		DORVEZAScreen.Present<KARestartLivesModal>(
			"RestartLivesModal",
			delegate(DORVEZAScreen screen) { screen.Show(false); return; } );
	}

	protected override void OnModalShow()
	{
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
		// The body text is shown only while the full game has not been unlocked.
		bodyText.gameObject.SetActive(!KASettings.FullGame);
	}
}
