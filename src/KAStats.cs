/*
 * The player's statistics. Totals and the high score are saved through DORVEZABasicData under the
 * KANO.Stat keys; the last round's score, its high-score flag and the analytics actions of the
 * current session live only while the game runs.
 */
public static class KAStats
{
	public static int HighScore
	{
		get { return DORVEZABasicData.GetInt(KANO.Stat.HighScore, 0); }
		set { DORVEZABasicData.SetInt(KANO.Stat.HighScore, value); DORVEZABasicData.Save(); }
	}

	public static int TotalPointsEarned
	{
		get { return DORVEZABasicData.GetInt(KANO.Stat.TotalPointsEarned, 0); }
		set { DORVEZABasicData.SetInt(KANO.Stat.TotalPointsEarned, value); DORVEZABasicData.Save(); }
	}

	public static int TotalLivesUsed
	{
		get { return DORVEZABasicData.GetInt(KANO.Stat.TotalLivesUsed, 0); }
		set { DORVEZABasicData.SetInt(KANO.Stat.TotalLivesUsed, value); DORVEZABasicData.Save(); }
	}

	public static int LifeModalShowCount
	{
		get { return DORVEZABasicData.GetInt(KANO.Stat.LifeModalShowCount, 0); }
		set { DORVEZABasicData.SetInt(KANO.Stat.LifeModalShowCount, value); DORVEZABasicData.Save(); }
	}

	/// <summary>
	/// The bundle version the saved data was last written by.
	/// </summary>
	public static string CurrentBundleVersion
	{
		get { return DORVEZABasicData.GetString(KANO.Stat.CurrentBundleVersion, string.Empty); }
		set { DORVEZABasicData.SetString(KANO.Stat.CurrentBundleVersion, value); DORVEZABasicData.Save(); }
	}

	/// <summary>
	/// Score of the round that ended last.
	/// </summary>
	public static int CurrentScore { get; set; }

	/// <summary>
	/// Whether the round that ended last beat the high score it started with.
	/// </summary>
	public static bool BeatHighscore { get; set; }

	/// <summary>
	/// How the next game session starts (GameSession.SessionStartPlay or SessionStartRestart).
	/// </summary>
	public static string SessionStartAction { get; set; } = DORVEZA.Analytics.GameSession.SessionStartPlay;

	/// <summary>
	/// How the current game session ends (a GameSession.SessionEnd value or a KANO.Analytics death).
	/// </summary>
	public static string SessionEndAction { get; set; } = string.Empty;

	/// <summary>
	/// Screen (KANO.Screen) on which the music was last toggled.
	/// </summary>
	public static string MusicToggleScreen { get; set; }

	/// <summary>
	/// Screen (KANO.Screen) to return to after a Facebook login.
	/// </summary>
	public static string FacebookLoginScreen { get; set; }
}
