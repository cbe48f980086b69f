using UnityEngine;
using UnityEngine.UI;
using DORVEZA.Leaderboard;
using Logging;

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
