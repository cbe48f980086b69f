/// <summary>
/// Holds two leaderboard ids and five hat achievement ids as string constants.
/// </summary>
public static class GPGIDs
{
	/// <summary>
	/// Const strings are copied into callers when compiled, so callers must be rebuilt after a
	/// change.
	/// </summary>
	public const string leaderboard_turbo = "LEADERBOARD_TURBO_ID";
		

	public const string leaderboard_leaderboard = "LEADERBOARD_MAIN_ID";
		

	public const string achievement_crown_hat = "ACHIEVEMENT_CROWN_HAT_ID";
		

	public const string achievement_gold_viking_hat = "ACHIEVEMENT_GOLD_VIKING_HAT_ID";
		

	public const string achievement_fez_hat = "ACHIEVEMENT_FEZ_HAT_ID";
		

	public const string achievement_viking_hat = "ACHIEVEMENT_VIKING_HAT_ID";
		

	public const string achievement_feather_hat = "ACHIEVEMENT_FEATHER_HAT_ID";
		

}
