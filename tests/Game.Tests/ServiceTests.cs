/* Services the game calls: local notifications for lives, ads for lives, localised text. */
using System;
using System.Linq;
using NativeDevice;
using UnityEngine;
using Xunit;

public class ServiceTests : World {
	/// <summary>
	/// The notification list is cleared first, so Single finds only what this test schedules.
	/// </summary>
	public ServiceTests() {
		LocalNotifications.Clear();
	}

	public override void Dispose() {
		base.Dispose();
		// Life notifications are removed after the engine reset and the list cleared, so none
		// reach the next test.
		KANotification.RemoveLifeRecoveryNotifications();
		LocalNotifications.Clear();
	}

	[Fact]
	public void LifeNotificationsAreScheduledWhenTheLifeManagerSaysAndCancelled() {
		KALifeManager.UseLife();
		KALifeManager.UseLife();
		KALifeManager.UseLife();
		// refilled is read right before scheduling, so 2 seconds either side covers the time
		// between the calls.
		DateTime refilled = DateTime.Now + KALifeManager.TimeUntilAllLivesRecovered;
		KANotification.RegisterLivesRecovered();
		KANotification.RegisterReminderNotification();

		ScheduledNotification lives = LocalNotifications.Scheduled.Single(n => n.Id == LORRITRA.Notification.LivesRecovered);
		ScheduledNotification reminder = LocalNotifications.Scheduled.Single(n => n.Id == LORRITRA.Notification.Reminder);
		Assert.InRange(lives.FireDate - refilled, TimeSpan.FromSeconds(-2), TimeSpan.FromSeconds(2));
		// The reminder fires 1 h 30 min after all lives are back, within 2 seconds.
		Assert.InRange(reminder.FireDate - refilled, new TimeSpan(1, 29, 58), new TimeSpan(1, 30, 2));
		Assert.DoesNotContain("$[", lives.Message + reminder.Message);
		Assert.Equal("play", lives.Action);

		KANotification.RemoveLifeRecoveryNotifications();
		Assert.Empty(LocalNotifications.Scheduled);
	}

	[Fact]
	public void AdForLivesWhenNoAdIsReadyPresentsTheErrorModalAndGivesNoLife() {
		// The error modal's scene is registered at index 11, so the no-ad path has a modal to
		// present.
		ScreenScene.Forget();
		ScreenScene.RegisterErrorModal(11);
		DORVEZA.Advertisement.Manager.Init("game", false, true);
		KALifeManager.UseLife();

		KAAdForLives.WatchAd();
		Engine.RunFrames(5);
		KAErrorModal error = GLTUI.GetScreen<KAErrorModal>();
		try {
			Assert.True(error.IsVisible);
			// One UseLife left 2 lives, and 2 remain, so no life was given.
			Assert.Equal(2, KALifeManager.Count);
			Assert.Equal(0, DORVEZA.Advertisement.Manager.TotalAdsWatched);
		} finally {
			// The modal is hidden at once and the lists cleared, so it does not stay shown for
			// later tests.
			error.Hide(true);
			ScreenScene.Forget();
		}
	}

	[Fact]
	public void NotificationTextsComeFromTheSheetOfTheLanguageChosenInTheGame() {
		// The reminder's text is one of three from the sheet, so only membership is checked.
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
			// The language is switched back to English even when an assertion fails, so later
			// tests read English texts.
			Language.SwitchLanguage("EN");
		}
	}
}
