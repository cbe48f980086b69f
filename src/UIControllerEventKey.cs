/*
 * Keys for UI button events: pause, restart, quit, the three share targets, music and effects
 * toggles, and leaderboard open and close.
 */
using UnityEngine;

public enum UIControllerEventKey {
	OnPauseButtonPressed,
	OnRestartButtonPressed,
	OnQuitButtonPressed,
	OnShareFacebookPressed,
	OnShareTwitterPressed,
	OnShareOtherPressed,
	OnMusicTogglePressed,
	OnSFXTogglePressed,
	OnLeaderboardOpenPressed,
	OnLeaderboardClosePressed,
};
