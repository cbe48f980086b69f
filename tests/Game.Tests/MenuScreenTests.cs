/* The menu's screens from the start: the settings (effects and music toggles saved and followed, the Facebook toggle that stays off, the language choice, the tutorial's replay), notification settings offered when out of lives while the sound fades out (once allowed, the lives' notifications scheduled and opened), the leaderboard and no-Facebook modal, the score reported at a round's end and ranked among friends, score thresholds, and sound events and music in a round, and music faded in again after a stop. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NativeDevice;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots the menu, or builds only the objects it needs, and inspects screens, saved
/// settings, sound and notifications. Log lines are stored with their type in front.
/// </summary>
public class MenuScreenTests : World {
	readonly List<string> logs = new List<string>();

	public MenuScreenTests() {
		// The scheduled notifications and the language are reset both here and in Dispose, so a
		// schedule or a French choice made by another test cannot reach this one.
		LocalNotifications.Clear();
		Language.SwitchLanguage("EN");
		Engine.LogReceived += Log;
	}

	public override void Dispose() {
		Engine.LogReceived -= Log;
		// Any modal that is still visible is hidden at once, and screens are cleared on scene
		// change again, so the next test starts with no modal displayed.
		foreach (DORVEZAModal modal in UnityEngine.Object.FindObjectsOfType<DORVEZAModal>()) {
			if (modal.IsVisible) {
				modal.Hide(true);
			}
		}
		GLTUI.SetClearScreensOnSceneChange(true);
		GLTUI.ClearScreens();
		base.Dispose();
		LocalNotifications.Clear();
		Language.SwitchLanguage("EN");
	}

	void Log(LogType type, string text) {
		// Lines are stored as their log type followed by ": ", so the assertions look for text
		// such as "Log: ..." or lines that start with "Exception".
		logs.Add(type + ": " + text);
	}

	/// A player who has played and finished the tutorial.
	static void TutorialDone() {
		KATutorial.Enabled = false;
		KASettings.FirstPlay = false;
	}

	static void Click(string name) {
		Program.Click(name);
		Engine.Frame();
	}

	static T Screen<T>() where T : DORVEZAScreen {
		// Returns null when that screen is not loaded.
		return GLTUI.IsScreenLoaded<T>() ? GLTUI.GetScreen<T>() : null;
	}

	/// The value saved under key, as the game reads it after a restart.
	bool SavedBool(string key) {
		// A copy of the prefs file is read through the environment variable, so the value comes
		// from what was written to disk and not from memory. The variable is set back and the copy
		// deleted in finally, even if the read throws.
		string copy = prefsPath + ".copy";
		File.Copy(prefsPath, copy);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", copy);
		try {
			// Because the default passed here is true, a key that was never saved reads as true. A
			// false result therefore shows that false really was written.
			return DORVEZABasicData.GetBool(key, true);
		} finally {
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
			File.Delete(copy);
		}
	}

	[Fact]
	public void SettingsTogglesSaveEffectsAndMusicTheSoundManagerFollowsAndFacebookStaysOff() {
		Boot();
		Assert.False(KASoundManager.Instance.audioSource.isPlaying);
		Click("SettingsButton"); // the game's push button plays the button sound
		Assert.True(KASoundManager.Instance.audioSource.isPlaying);
		Engine.RunFrames(5);
		KASettingsScreen settings = Screen<KASettingsScreen>();
		Assert.True(settings.IsVisible);
		Assert.False(Screen<KAMainMenuScreen>().IsVisible);
		ToggleButton effects = GameObject.Find("SoundEffectsToggle").GetComponent<ToggleButton>();
		// This separate source tests whether KASoundManager.Play respects the effects setting on a
		// source other than its own.
		AudioSource source = new GameObject("source").AddComponent<AudioSource>();
		Assert.Same(effects.onState, effects.Image.sprite);

		Click("SoundEffectsToggle");
		Click("BackgroundMusicToggle");
		Assert.False(KASettings.SoundEffects || KASettings.BackgroundMusic);
		// Both settings are read back from disk, so turning them off was saved and not only
		// changed in memory.
		Assert.False(SavedBool(KANO.Setting.SoundEffects) || SavedBool(KANO.Setting.BackgroundMusic));
		Assert.Same(effects.offState, effects.Image.sprite);
		KASoundManager.Play(KASoundEvent.Menu_Button, source);
		Assert.False(source.isPlaying);

		Click("SoundEffectsToggle");
		Assert.True(SavedBool(KANO.Setting.SoundEffects));
		Assert.Same(effects.onState, effects.Image.sprite);
		KASoundManager.Play(KASoundEvent.Menu_Button, source);
		Assert.True(source.isPlaying);

		ToggleButton facebook = GameObject.Find("FacebookToggle").GetComponent<ToggleButton>();
		Click("FacebookToggle");
		Assert.Same(facebook.offState, facebook.Image.sprite);
		Assert.False(facebook.GetComponent<ToggleButtonController>().IsOn);

		Click("CloseButton");
		Assert.True(settings.IsVisible && settings.Transition != null); // its transition slides it out
		Engine.RunFrames(20);
		Assert.False(settings.IsVisible || DORVEZAModal.ModalDisplayed);
		Assert.True(Screen<KAMainMenuScreen>().IsVisible);
	}

	[Fact]
	public void LanguageChosenInTheSettingsSwitchesTheSheetsAndMarksTheChoice() {
		Boot();
		Click("SettingsButton");
		Engine.RunFrames(5);
		// While the settings modal is open, the menu underneath ignores the press and the game
		// state stays Menu.
		Click("playButton"); // the menu under the settings modal does not answer
		Assert.Equal(KAGameState.Menu, KAGameStateManager.GameState);
		Click("LanguageButton");
		Engine.RunFrames(5);
		Assert.True(Screen<KASelectLanguageModal>().IsVisible);
		SelectLanguageButton[] choices = Screen<KASelectLanguageModal>().GetComponentsInChildren<SelectLanguageButton>();
		Assert.Equal(new[] { "EN", "FR" }, choices.Select(choice => choice.Language).OrderBy(l => l));
		SelectLanguageButton english = choices.Single(choice => choice.Language == "EN");
		SelectLanguageButton french = choices.Single(choice => choice.Language == "FR");
		Assert.True(english.backgroundImage.enabled);

		// The button is found by its object name, and picking it switches the language tables,
		// which now give "Parfait". Only the chosen button's background stays on.
		Click("FR"); // the choice showing the French flag
		Assert.Equal(LanguageCode.FR, Language.CurrentLanguage());
		Assert.Equal("Parfait", Language.Get("PERFECT_TITLE", "GAMEPLAY"));
		Assert.True(french.backgroundImage.enabled);
		Assert.False(english.backgroundImage.enabled);
	}

	[Fact]
	public void TutorialReplayedFromTheSettingsRunsAgainOnTheNextPlay() {
		TutorialDone();
		Boot();
		Click("SettingsButton");
		Engine.RunFrames(5);
		Click("TutorialButton");
		// Turning the tutorial back on also turns the fireball and tilt messages back on, so the
		// next play takes about 400 frames to get to the tutorial screen.
		Assert.True(KATutorial.Enabled && KATutorial.Message_AvoidFireball && KATutorial.Message_TiltToCollect);
		Click("CloseButton");

		Click("playButton");
		Engine.RunFrames(400);
		Assert.True(Screen<KATutorialScreen>().IsVisible);
	}

	[Fact]
	public void OutOfLivesFadesTheSoundOutAndOffersNotificationsThatAreScheduledAndOpened() {
		// Three lives are used before boot, so pressing play opens the out-of-lives modal instead
		// of starting a round.
		KALifeManager.UseLife();
		KALifeManager.UseLife();
		KALifeManager.UseLife();
		Boot();
		Click("playButton");
		Engine.RunFrames(3);
		KAOutOfLivesModal outOfLives = Screen<KAOutOfLivesModal>();
		Assert.True(outOfLives.IsVisible);
		Assert.Equal(KAGameState.Menu, KAGameStateManager.GameState);
		// Three frames after the modal opens, the listener volume is somewhere between full and
		// silent. After another 80 frames it is 0, and the notification settings modal appears.
		Assert.InRange(AudioListener.volume, 0.1f, 0.9f);
		Assert.False(KANotificationSettingsModal.HasBeenDisplayed);

		Engine.RunFrames(80);
		Assert.Equal(0f, AudioListener.volume);
		KANotificationSettingsModal notifications = Screen<KANotificationSettingsModal>();
		Assert.True(notifications.IsVisible && KANotificationSettingsModal.HasBeenDisplayed);
		Assert.False(DORVEZA.Notify.Manager.NotificationsEnabled);

		// Allowing them on the device's alert closes the modal and schedules the lives' notifications; one opened reaches the handler.
		Click("NotificationEnableButton");
		Assert.True(DORVEZA.Notify.Manager.NotificationsEnabled);
		Assert.False(notifications.IsVisible);
		Assert.Equal(new[] { LORRITRA.Notification.LivesRecovered, LORRITRA.Notification.Reminder, LORRITRA.Notification.ReminderNextDay }, LocalNotifications.Scheduled.Select(n => n.Id));
		LocalNotifications.Open(LORRITRA.Notification.Reminder);
		Assert.Contains(logs, line => line.StartsWith("Log: OnNotification: Reminder"));

		// Closing the out-of-lives modal fades the volume back the other way, from partway up to 1
		// after 80 frames.
		outOfLives.OnCloseClicked();
		Engine.RunFrames(3);
		Assert.InRange(AudioListener.volume, 0.1f, 0.9f);
		Engine.RunFrames(80);
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(DORVEZAModal.ModalDisplayed);
	}

	[Fact]
	public void LeaderboardShowsOverTheMenuWithNoFriendsAndTheNoFacebookModalCloses() {
		Boot();
		Click("LeaderboardButton");
		Engine.RunFrames(5);
		KALeaderboardScreen leaderboard = Screen<KALeaderboardScreen>();
		KAMainMenuScreen menu = Screen<KAMainMenuScreen>();
		Assert.True(leaderboard.IsVisible && DORVEZAModal.ModalDisplayed);
		Assert.False(menu.IsVisible);
		// With no friends there are no list widgets and no cells, and loading the empty list logs
		// no exception.
		Assert.Empty(leaderboard.listContainer.GetComponentsInChildren<DORVEZA.UI.GLUIWidget>());
		Assert.Equal(0, leaderboard.GetComponentInChildren<KAFriendsList>().list.transform.childCount);
		Assert.DoesNotContain(logs, line => line.StartsWith("Exception"));

		Click("CloseButton");
		Engine.RunFrames(20); // the modal slides out
		Assert.False(leaderboard.IsVisible || DORVEZAModal.ModalDisplayed);
		Assert.True(menu.IsVisible && menu.GraphicsRaycaster.enabled);

		KANoFBLeaderboardModal.Present();
		Engine.RunFrames(5);
		KANoFBLeaderboardModal noFacebook = Screen<KANoFBLeaderboardModal>();
		Assert.True(noFacebook.IsVisible && DORVEZAModal.ModalDisplayed);
		// The no-Facebook modal turns off the menu's raycaster so the menu cannot be clicked under
		// it. Closing the modal turns the raycaster back on.
		Assert.False(menu.GraphicsRaycaster.enabled);
		// The connect button leaves the modal open, because Facebook stays off here.
		Click("FBConnectButton");
		Assert.True(noFacebook.IsVisible);
		Click("CloseButton");
		Engine.RunFrames(20);
		Assert.False(noFacebook.IsVisible || DORVEZAModal.ModalDisplayed);
		Assert.True(menu.GraphicsRaycaster.enabled);
	}

	[Fact]
	public void RoundEndReportsTheBestScoreWhichTheLeaderboardRanksAmongTheFriendsWhoseScoresWereThresholds() {
		TutorialDone();
		KAStats.HighScore = 42;
		// The friends' scores of 50 and 42 become the two score thresholds that get logged when
		// the round loads.
		Social.AddFriend("Ann", "LEADERBOARD_ID_CLASSIC", 50);
		Social.AddFriend("Bob", "LEADERBOARD_ID_CLASSIC", 42);
		Boot();
		Click("playButton");
		Engine.RunFrames(150);
		Assert.Contains("Log: LoadFriendScores - 2 friend score thresholds", logs);
		// The player keeps spinning the platform a quarter turn, so the ball lands on wrong pieces till none is left.
		for (int spins = 0; spins < 20 && !logs.Any(line => line.Contains("report score")); spins++) {
			Engine.Touch(320f, 500f);
			Engine.RunFrames(3);
			Engine.Drag(520f, 500f);
			Engine.RunFrames(3);
			Engine.Release();
			Engine.RunFrames(60);
		}
		// The score reported is the best one, 42, which is not a new high score, so HighScore
		// stays at 42.
		Assert.Contains("Log: GooglePlay report score '42', success: True", logs);
		Assert.Equal(42, KAStats.HighScore);

		Engine.RunFrames(300);
		Click("EndScreenOverlay/contents/MenuButton");
		Engine.RunFrames(300);
		Click("LeaderboardButton");
		Engine.RunFrames(5);
		KALeaderboardScreen leaderboard = Screen<KALeaderboardScreen>();
		// The player ties Bob at 42 and so shares his rank of 2, shown in bold beneath him. Only
		// the two friends get cells with rank text.
		Assert.Equal(new[] { "1. Ann 50", "2. Bob 42", "<b>2. Player 42</b>" }, leaderboard.listContainer.GetComponentsInChildren<Text>().Select(entry => entry.text));
		Assert.Equal(new[] { "1", "2" }, leaderboard.GetComponentsInChildren<KAFriendsListCell>().Select(cell => cell.rankText.text));
	}

	[Fact]
	public void ScoreThresholdFiresOnceWhenTheScoreGoesPastIt() {
		List<int> fired = new List<int>();
		KAScoreThresholdSet thresholds = new KAScoreThresholdSet();
		thresholds.Add(new DORVEZAPlayerScoreThreshold(10, "Friend", threshold => fired.Add(threshold.Score)));
		thresholds.Add(new DORVEZAScoreThreshold(20, threshold => fired.Add(threshold.Score)));

		// A threshold fires when the old score is at or below it and the new score is above it.
		// Going from 5 to 10 does not pass 10, while going from 10 to 11 does.
		thresholds.Check(5, 10);
		Assert.Empty(fired);
		thresholds.Check(10, 11);
		Assert.Equal(new[] { 10 }, fired);
		// Going from 11 to 30 fires 20. Going from 0 to 30 fires nothing, because both thresholds
		// have already fired once.
		thresholds.Check(11, 30);
		thresholds.Check(0, 30);
		Assert.Equal(new[] { 10, 20 }, fired);
	}

	[Fact]
	public void RoundPlaysSoundEventsAndItsMusicStopsWhenTurnedOff() {
		TutorialDone();
		Boot();
		AudioSource effects = KASoundManager.Instance.audioSource;
		DORVEZAAudioSource music = KAGameMusic.Instance.mainBackgroundMusic;
		Assert.False(music.IsPlaying);

		Click("playButton");
		Assert.True(effects.isPlaying);
		Assert.True(music.IsPlaying);
		Engine.RunFrames(90);
		Assert.False(effects.isPlaying);

		// Writing the saved music setting straight through DORVEZABasicData stops the playing
		// music, without any settings screen being involved.
		DORVEZABasicData.SetBool(KANO.Setting.BackgroundMusic, false);
		Assert.False(music.IsPlaying);
	}

	[Fact]
	public void MusicFadedInAgainAfterAStopStartsAtItsFromVolume() {
		DORVEZAAudioSource music = new GameObject("Music").AddComponent<DORVEZAAudioSource>();
		music.FadeIn(0f, 1f, 1f);
		Engine.RunFrames(90);
		music.Stop();
		// A fade-in that comes after Stop starts again at its own from volume, 0.2, and does not
		// keep the volume left by the earlier fade.
		music.FadeIn(0.2f, 1f, 1f);
		Assert.Equal(0.2f, music.Volume);
	}
}
