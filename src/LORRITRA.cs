/*
 * The studio's shared constants: the ids of the local notifications the game schedules and the
 * build switches of the hat unlocks.
 */
public static class LORRITRA
{
	public static class Notification
	{
		public const string LivesRecovered = "LivesRecovered";
		public const string Reminder = "Reminder";
		public const string ReminderNextDay = "ReminderNextDay";
		public const string NotificationRankDrop = "NotificationRankDrop";
	}

	public static class Build
	{
		// Hats stay unlocked between sessions; true only to test the unlocks again.
		public const bool ResetHatsEverySession = false;
	}
}
