/*
 * Modal with empty Facebook-connect and cancel handlers; Present loads "NoFBLeaderboardModal" and
 * shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class KANoFBLeaderboardModal : DORVEZAModal
{
	public void OnFBConnectClicked()
	{
	}

	protected override void OnModalCancelled()
	{
	}

	public static void Present()
	{
		DORVEZAScreen.Present<KANoFBLeaderboardModal>(
			"NoFBLeaderboardModal",
			delegate(DORVEZAScreen screen) {
				screen.Show(false);
				return;
			} );
	}
}
