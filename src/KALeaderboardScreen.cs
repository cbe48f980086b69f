/*
 * Shows the friends leaderboard as a modal. On show it rebuilds the score list, refreshes
 * localized labels, hides the main menu if it is loaded and turns off screen events for this
 * screen; on hide it undoes both. The list is rebuilt in two steps: every GLUIWidget under
 * listContainer is destroyed, then one text row per loaded score is added with a computed rank.
 * Rows are added only after authentication and friend loading succeed.
 */
using UnityEngine;
using DORVEZA.UI;
using DORVEZA.Social.Game;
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

		// A vertical normalized position of 1 is the top of a ScrollRect, so each opening starts
		// at the first rank.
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
		GetComponentInChildren<KAFriendsList>().Setup();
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
		// Stays 0 when the local player has no score in the list; it is used only in the log line.
		var currentPlayer = 0;
		// Starting above any real score makes the first entry take the "new score" branch and get
		// rank 1.
		var maxScore = int.MaxValue;

		var currentRank = 0;
		var ties = 0;

		// If authentication or friend loading fails, nothing is added and the list stays empty
		// after ClearLeaderboard.
		DORVEZASocialGame.AuthenticateAndLoadFriends(success => {
			if (!success)
				return;

			var leaderboard = DORVEZASocialGame.CreateFriendLeaderboard(CHGameManager.LeaderboardId);
			leaderboard.LoadScores(loaded => {
				// The scores come best first; equal scores share a rank, and the next lower score skips the places they took
				foreach (var score in leaderboard.scores) {
					// With scores 90, 80, 80, 70 the ranks come out 1, 2, 2, 4: the second 80 is
					// not below maxScore, so it only raises ties, and 70 then adds 1 + 1.
					if (score.value < maxScore) {
						currentRank += 1 + ties;
						ties = 0;
						maxScore = (int)score.value;
					} else {
						ties++;
					}

					var isCurrentPlayer = score.userID == Social.localUser.id;
					// A friend's profile is found by matching the score's user ID against the
					// local user's friends.
					var user = isCurrentPlayer? Social.localUser : DORVEZASocialGame.GetUserById(Social.localUser.friends, score.userID);
					var entry = new GameObject("LeaderboardEntry", typeof(Text)).AddComponent<GLUIWidget>();
					// Passing false keeps the row's local position and scale relative to the list,
					// rather than its world placement.
					entry.transform.SetParent(listContainer.transform, false);
					// The local player's row is wrapped in rich-text bold tags.
					entry.Text.text = string.Format(isCurrentPlayer? "<b>{0}. {1} {2}</b>" : "{0}. {1} {2}", currentRank, user.userName, score.formattedValue);
					if (isCurrentPlayer)
						currentPlayer = currentRank;
				}
				Debug.Log(string.Format("Leaderboard '{0}': {1} entries, current player ranked {2}", leaderboard.id, leaderboard.scores.Length, currentPlayer));
			});
		});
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
