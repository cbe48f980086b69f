/*
 * Leaderboard entry widget that adds a public invite button, set in the inspector, to the
 * GLUIWidget base.
 */
using UnityEngine;

using UnityEngine.UI;

public class FBLeaderboardInviteEntry : DORVEZA.UI.GLUIWidget {
	public Button inviteButton;
}
