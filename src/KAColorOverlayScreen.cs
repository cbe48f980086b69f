/*
 * Flashes a full-screen overlay whenever turbo mode turns on or off, since both events share one
 * handler. The handler shows the screen, animates the overlay from KAColor.ClearWhite to white and
 * then asks for a delayed hide.
 */
using UnityEngine;
using DORVEZA.UI;

public class KAColorOverlayScreen : DORVEZAScreen
{
	public UIColorAnimation overlay;

    public override void OnLoad()
    {
		KATurboManager.OnTurboModeActivated += HandleOnTurboModeActivated;
		KATurboManager.OnTurboModeDeactivated += HandleOnTurboModeActivated;
    }

	/// <summary>
	/// The turbo events are static, so without unsubscribing they would keep calling into this
	/// destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		KATurboManager.OnTurboModeActivated -= HandleOnTurboModeActivated;
		KATurboManager.OnTurboModeDeactivated -= HandleOnTurboModeActivated;
	}

	void HandleOnTurboModeActivated()
	{
		Show(true);

		overlay.Animate(0.6f, KAColor.ClearWhite, Color.white, 0.1f, true);

		Hide(1.1f, true); 

	}
}
