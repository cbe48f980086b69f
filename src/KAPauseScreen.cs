/*
 * Shows the pause screen with a random tip when the game pauses and hides it on unpause. It
 * subscribes to the game event manager in Awake and unsubscribes in OnDestroy. If a pause arrives
 * before the screen has loaded, displayOnLoad holds the show until OnLoad.
 */
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using DORVEZA;
using DORVEZA.UI;

public class KAPauseScreen : DORVEZAScreen
{
	bool displayOnLoad;

	public Text tipLabel;

	void Awake()
	{
		DORVEZAGameEventManager.GamePaused += OnPause;
		DORVEZAGameEventManager.GameUnpaused += OnUnpause;
	}

	public override void OnLoad()
	{
		if (displayOnLoad)
		{
			// A deferred pause is shown once and the flag cleared; the tip label is not refreshed
			// on this path.
			Show(0.05f, true, true);
			displayOnLoad = false;
		}
	}

	protected override void OnShow()
	{
		KAStats.MusicToggleScreen = KANO.Screen.Pause;
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
		KALocalizedScreenHelper.UpdateLocalizedImages(this);
	}

	void OnDestroy()
	{
		DORVEZAGameEventManager.GamePaused -= OnPause;
		DORVEZAGameEventManager.GameUnpaused -= OnUnpause;
	}

	public void UpdateTipLabel()
	{
		tipLabel.text = KATips.GetRandomTip();
	}

	void OnPause()
	{
		if (IsLoaded)
		{
			UpdateTipLabel();
			Show(true);
		}
		else
		{
			displayOnLoad = true;
		}
	}

	void OnUnpause()
	{
		Hide(true);
		// Clearing the flag also cancels a deferred show when unpause comes before the screen
		// loads.
		displayOnLoad = false;
	}
}
