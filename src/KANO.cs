/*
 * The game's constant tables: build switches, purchase products, analytics event names, and the
 * keys under which stats and settings are saved through DORVEZABasicData. A namespace of static
 * classes, so that `using KANO;` and `KANO.Event.Score` both work.
 */
namespace KANO
{
	public static class Build
	{
		public const bool IsDebug = false;
		public const bool AlwaysDisplayIAds = false;
	}

	public static class IAP
	{
		// The store is not reached from here: every purchase path takes the store branch and fails.
		public const bool Enabled = true;

		public static class Product
		{
			public const string FullGame = "FullGame";
			public const string LifeRefill = "LifeRefill";
		}
	}

	public static class Event
	{
		public const string Score = "Score";
		public const string GameQuit = "GameQuit";
		public const string GameSessionCountIdentifier = "GameSessionCount";

		public const string OutOfLives_CloseModal = "close_modal";
		public const string OutOfLives_QuitApp = "quit_app";
		public const string OutOfLives_LivesRestored = "lives_restored";
		public const string OutOfLives_WatchAd = "watch_ad";
		public const string OutOfLives_Refill_Failed = "refill_failed";
		public const string OutOfLives_Refill_Passed = "refill_passed";
		public const string OutOfLives_Premium_Failed = "premium_failed";
		public const string OutOfLives_Premium_Passed = "premium_passed";
	}

	public static class Stat
	{
		public const string HighScore = "HighScore";
		public const string TotalPointsEarned = "TotalPointsEarned";
		public const string TotalLivesUsed = "TotalLivesUsed";
		public const string LifeModalShowCount = "LifeModalShowCount";
		public const string CurrentBundleVersion = "CurrentBundleVersion";
	}

	public static class Setting
	{
		public const string FullGame = "FullGame";
		public const string FirstPlay = "FirstPlay";
		public const string SoundEffects = "SoundEffects";
		public const string BackgroundMusic = "BackgroundMusic";
		public const string DisplayNotificationSettingsModalOnGameComplete = "DisplayNotificationSettingsModalOnGameComplete";
		public const string ConnectedWithFacebookForFreeLife = "ConnectedWithFacebookForFreeLife";
	}

	/// <summary>
	/// Names of the screen scenes, as DORVEZAScreen.Present loads them.
	/// </summary>
	public static class Screen
	{
		public const string OutOfLives = "OutOfLivesModal";
		public const string Pause = "PauseScreen";
		public const string Settings = "SettingsMenu";
	}

	public static class Analytics
	{
		public const string Score = "score";
		public const string ScoreShared = "score_shared";
		public const string ShareType = "share_type";

		public const string DeathByUnknown = "death_by_unknown";
		public const string DeathByLava = "death_by_lava";
		public const string DeathByFireball = "death_by_fireball";
		public const string DeathByWrongPlatform = "death_by_wrong_platform";

		public const string iAdClicked = "iad_clicked";
		public const string iAdLoaded = "iad_loaded";
	}
}
