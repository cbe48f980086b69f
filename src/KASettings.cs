/*
 * The player's saved settings, kept through DORVEZABasicData under the KANO.Setting keys. The full
 * game is a purchase: FullGame reads the saved purchase, and only UnlockFullGame, reached when a
 * purchase completes, records it.
 */
using UnityEngine;

public static class KASettings
{
	public static bool FullGame
	{
		get { return DORVEZABasicData.GetBool(KANO.Setting.FullGame, false); }
	}

	/// <summary>
	/// Records the completed full-game purchase, saves it and tells the premium listeners.
	/// </summary>
	public static void UnlockFullGame()
	{
		DORVEZABasicData.SetBool(KANO.Setting.FullGame, true);
		DORVEZABasicData.Save();
		Debug.Log("KASettings - full game unlocked");
		KAEventManager.TriggerOnPremiumPurchased();
	}

	/// <summary>
	/// Turbo mode is a premium feature.
	/// </summary>
	public static bool CanUseTurbo
	{
		get { return FullGame; }
	}

	public static bool FirstPlay
	{
		get { return DORVEZABasicData.GetBool(KANO.Setting.FirstPlay, true); }
		set { DORVEZABasicData.SetBool(KANO.Setting.FirstPlay, value); DORVEZABasicData.Save(); }
	}

	public static bool SoundEffects
	{
		get { return DORVEZABasicData.GetBool(KANO.Setting.SoundEffects, true); }
	}

	public static bool BackgroundMusic
	{
		get { return DORVEZABasicData.GetBool(KANO.Setting.BackgroundMusic, true); }
	}

	public static bool DisplayNotificationSettingsModalOnGameComplete
	{
		get { return DORVEZABasicData.GetBool(KANO.Setting.DisplayNotificationSettingsModalOnGameComplete, false); }
		set { DORVEZABasicData.SetBool(KANO.Setting.DisplayNotificationSettingsModalOnGameComplete, value); DORVEZABasicData.Save(); }
	}

	public static bool ConnectedWithFacebookForFreeLife
	{
		get { return DORVEZABasicData.GetBool(KANO.Setting.ConnectedWithFacebookForFreeLife, false); }
	}
}
