/* Services the game calls: analytics game sessions, local notifications for lives, ads for lives, localised text. */
using System;
using System.Linq;
using DORVEZA.Analytics;
using NativeDevice;
using UnityEngine;
using Xunit;

public class ServiceTests : World {
	public ServiceTests() {
		LocalNotifications.Clear();
		CountlyManager.Clear();
	}

	public override void Dispose() {
		base.Dispose();
		KANotification.RemoveLifeRecoveryNotifications();
		LocalNotifications.Clear();
		CountlyManager.Clear();
	}

	[Fact]
	public void GameSessionReachesCountlyWithItsSegmentation() {
		GameSession session = new GameSession();
		session.Start(GameSession.SessionStartPlay);
		session.Pause();
		session.Unpause();
		session.End(GameSession.SessionEndComplete, true);
		Manager.LogGameSession(session, new SegmentationData("score", Util.GroupAsRange(120, 50)));

		Countly.Event sent = Assert.Single(CountlyManager.Emitted);
		Assert.Equal("GameSession", sent.Key);
		Assert.Equal(1, sent.Count);
		Assert.Null(sent.Sum);
		Assert.Equal("complete", sent.Segmentation["end_action"]);
		Assert.Equal("0-9", sent.Segmentation["active_duration"]);
		Assert.Equal(true.ToString(), sent.Segmentation["best_score"]);
		Assert.Equal("1", sent.Segmentation["total_session_count"]);
		Assert.Equal("100-149", sent.Segmentation["score"]);
		Assert.Equal(1, GameSession.TotalGameCount);
	}

	[Fact]
	public void LifeNotificationsAreScheduledWhenTheLifeManagerSaysAndCancelled() {
		KALifeManager.UseLife();
		KALifeManager.UseLife();
		KALifeManager.UseLife();
		DateTime refilled = DateTime.Now + KALifeManager.TimeUntilAllLivesRecovered;
		KANotification.RegisterLivesRecovered();
		KANotification.RegisterReminderNotification();

		ScheduledNotification lives = LocalNotifications.Scheduled.Single(n => n.Id == LORRITRA.Notification.LivesRecovered);
		ScheduledNotification reminder = LocalNotifications.Scheduled.Single(n => n.Id == LORRITRA.Notification.Reminder);
		Assert.InRange(lives.FireDate - refilled, TimeSpan.FromSeconds(-2), TimeSpan.FromSeconds(2));
		Assert.InRange(reminder.FireDate - refilled, new TimeSpan(1, 29, 58), new TimeSpan(1, 30, 2));
		Assert.DoesNotContain("$[", lives.Message + reminder.Message);
		Assert.Equal("play", lives.Action);

		KANotification.RemoveLifeRecoveryNotifications();
		Assert.Empty(LocalNotifications.Scheduled);
	}

	[Fact]
	public void AdForLivesWhenNoAdIsReadyPresentsTheErrorModalAndGivesNoLife() {
		ScreenScene.Forget();
		ScreenScene.RegisterErrorModal(11);
		DORVEZA.Advertisement.Manager.Init("game", false, true);
		KALifeManager.UseLife();

		KAAdForLives.WatchAd();
		Engine.RunFrames(5);
		KAErrorModal error = GLTUI.GetScreen<KAErrorModal>();
		try {
			Assert.True(error.IsVisible);
			Assert.Equal(2, KALifeManager.Count);
			Assert.Equal(0, DORVEZA.Advertisement.Manager.TotalAdsWatched);
		} finally {
			error.Hide(true);
			ScreenScene.Forget();
		}
	}

	[Fact]
	public void NotificationTextsComeFromTheSheetOfTheLanguageChosenInTheGame() {
		string[] english = { "Come back and play!", "The lava is waiting for you. \ue11d", "Can you beat your high score?" };
		string[] french = { "Reviens jouer !", "La lave t'attend. \ue11d", "Peux-tu battre ton record ?" };
		KANotification.RegisterReminderNotification();
		Assert.Contains(LocalNotifications.Scheduled.Last().Message, english);

		new GameObject("languages").AddComponent<LanguageSetter>();
		try {
			Engine.PressGuiButton("FR");
			Engine.Frame();
			Assert.Equal(LanguageCode.FR, Language.CurrentLanguage());
			KANotification.RegisterReminderNotification();
			Assert.Contains(LocalNotifications.Scheduled.Last().Message, french);
		} finally {
			Language.SwitchLanguage("EN");
		}
	}
}
