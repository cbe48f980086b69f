/*
 * What the main menu's buttons do: play starts a round with a life (or presents the out-of-lives
 * modal when none is left), leaderboard presents the leaderboard screen, achievements opens the
 * platform's achievements once the player is signed in, and settings presents the settings menu.
 */
using UnityEngine;

public static class KAMenuManager
{
	public static void OnPlay(bool skipLifeCheck)
	{
		if (skipLifeCheck || KALifeManager.UseLife())
		{
			DORVEZA.FBook.FBAnalytics.AddEventInstance(KANO.Event.GameSessionCountIdentifier, 1);
			KAStats.SessionStartAction = DORVEZA.Analytics.GameSession.SessionStartPlay;

			KAGameStateManager.SetGameState(KAGameState.Game);
		}
		else
		{
			KAOutOfLivesModal.Present();
		}
	}

	public static void OnLeaderboard()
	{
		KALeaderboardScreen.Present();
	}

	public static void OnAchievements()
	{
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				Social.ShowAchievementsUI();
			}
			else
			{
				Debug.Log("KAMenuManager - achievements need a signed-in player");
			}
		});
	}

	public static void OnSettings()
	{
		KASettingsScreen.Present();
	}
}
