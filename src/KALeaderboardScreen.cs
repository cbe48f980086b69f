using UnityEngine;
using DORVEZA.UI;
using UnityEngine.UI;

public class KALeaderboardScreen : DORVEZAModal
{
	public Image listContainer;
	public Text title;
	public DORVEZAComponentAnimator contentAnimator;

	protected override void OnModalShow()
	{
		UpdateLeaderboard();
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);

		if (GLTUI.IsScreenLoaded<KAMainMenuScreen>())
			GLTUI.GetScreen<KAMainMenuScreen>().Hide(true);
		GLTUI.SetScreenEventsEnabled(false, this);
		contentAnimator.Run();

		var scrollRect = gameObject.GetComponentInChildren<ScrollRect>();
		scrollRect.verticalNormalizedPosition = 1f;
	}

	protected override void OnModalHide()
	{
		if (GLTUI.IsScreenLoaded<KAMainMenuScreen>())
			GLTUI.GetScreen<KAMainMenuScreen>().Show(true);
		GLTUI.SetScreenEventsEnabled(true, this);
	}

	void UpdateLeaderboard()
	{
		ClearLeaderboard();
		AddLeaderboardEntries();
	}

	void ClearLeaderboard()
	{
		var widgets = listContainer.GetComponentsInChildren<GLUIWidget>();
		foreach (var w in widgets) {
			Destroy(w.gameObject);
		}
	}

	void AddLeaderboardEntries()
	{
		var currentPlayer = 0;
		var maxScore = int.MaxValue;

		var currentRank = 0;
		var ties = 0;
	}

	public void OnGameCenterPressed()
	{
	}

	public void OnInvitePressed()
	{
	}

	public static void Present()
	{
		DORVEZAScreen.Present<KALeaderboardScreen>("LeaderboardScreen", 
		                                       delegate(DORVEZAScreen screen) {
													screen.Show(false);
													return;
		} );
	}
}
