/* Saved player data: lives and their recharge date through a restart, purchases failing unpaid, the paid full game filling lives. */
using System;
using System.IO;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

/// Test helper: KALifeManager keeps its lives in static fields read once from the saved data; a
/// restart of the app runs its static initialisation again (reflection will not rerun it, a call
/// to it in IL does), so it reads the saved data anew.
static class LifeManagerRestart {
	/// <summary>
	/// This is built once, on first use of the class, and each call of Now runs KALifeManager's
	/// static constructor again.
	/// </summary>
	static readonly Action rerun = MakeRerun();

	static Action MakeRerun() {
		// The method is owned by KALifeManager and its visibility checks are skipped, so its IL
		// may call the type's private static constructor directly.
		DynamicMethod method = new DynamicMethod("RestartLifeManager", null, Type.EmptyTypes, typeof(KALifeManager), true);
		ILGenerator il = method.GetILGenerator();
		il.Emit(OpCodes.Call, typeof(KALifeManager).TypeInitializer);
		il.Emit(OpCodes.Ret);
		return (Action)method.CreateDelegate(typeof(Action));
	}

	public static void Now() {
		rerun();
	}
}

public class DataTests : World {
	/// <summary>
	/// This is the saved-data key holding the recharge time as text; the test reads it and
	/// overwrites it directly.
	/// </summary>
	const string RechargeDateKey = "__kano_lifemanager_recharge_date";

	[Fact]
	public void LastLifeSetsTheSavedRechargeDateWhichSurvivesARestartAndRefillsOnceItPassed() {
		int emptied = 0, changed = 0, restored = 0;
		KALifeManager.KALifeManagerEvent countEmptied = () => emptied++, countChanged = () => changed++, countRestored = () => restored++;
		KALifeManager.OnLivesEmpty += countEmptied;
		// After two of the three lives, the stored recharge date is still the fixed value checked
		// next, and OnLivesEmpty has not fired yet.
		Assert.True(KALifeManager.UseLife() && KALifeManager.UseLife());
		Assert.Equal(new DateTime(9999, 1, 1), DateTime.Parse(DORVEZABasicData.GetString(RechargeDateKey)));
		Assert.Equal(0, emptied);
		// The third use empties the lives and is expected to fire OnLivesEmpty once and to store a
		// real recharge date.
		Assert.True(KALifeManager.UseLife());
		KALifeManager.OnLivesEmpty -= countEmptied;
		Assert.Equal(1, emptied);
		Assert.False(KALifeManager.UseLife());
		Assert.False(KALifeManager.HasLives);
		DateTime recharge = DateTime.Parse(DORVEZABasicData.GetString(RechargeDateKey));
		// The recharge is expected three hours after the last use; the five seconds of slack cover
		// the time between that use and DateTime.Now here.
		Assert.InRange(recharge - DateTime.Now, TimeSpan.FromHours(3) - TimeSpan.FromSeconds(5), TimeSpan.FromHours(3));

		// The restart reads its saved data from a copy of the prefs file, named by
		// PLAYERPREFS_PATH, and the finally block deletes the copy.
		string copy = prefsPath + ".copy";
		File.Copy(prefsPath, copy);
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", copy);
		try {
			// Rerunning the static constructor reads the lives anew: zero lives, with the saved
			// recharge time still about three hours off.
			LifeManagerRestart.Now();
			Assert.Equal(0, KALifeManager.Count);
			Assert.InRange(KALifeManager.TimeUntilAllLivesRecovered, TimeSpan.FromHours(3) - TimeSpan.FromSeconds(5), TimeSpan.FromHours(3));

			// This moves the recharge time a minute into the past and saves it, so the next
			// restart finds it has already passed.
			DORVEZABasicData.SetString(RechargeDateKey, DateTime.Now.AddMinutes(-1).ToString());
			DORVEZABasicData.Save();
			LifeManagerRestart.Now();
			// These subscribe after the restart, yet one change and one restore are expected, so
			// the refill must be announced on reading Count.
			KALifeManager.OnLifeCountChanged += countChanged;
			KALifeManager.OnLivesRestored += countRestored;
			Assert.Equal(3, KALifeManager.Count);
			Assert.True(KALifeManager.HasAllLives);
			// The refill is told to the listeners, as a refill by hand is.
			Assert.Equal((1, 1), (changed, restored));
		} finally {
			KALifeManager.OnLifeCountChanged -= countChanged;
			KALifeManager.OnLivesRestored -= countRestored;
			File.Delete(copy);
		}
	}

	[Fact]
	public void TurboPurchaseFailsToTheErrorModalAndLeavesTheGameUnpaid() {
		// The screen registrations of earlier tests are cleared, so only the purchase modal and
		// the error modal registered below exist.
		ScreenScene.Forget();
		new GameObject("sound").AddComponent<KASoundManager>();
		// The builder gives the modal a new AsyncUIElement as its unlimited button.
		ScreenScene.Register<KAPurchaseTurboModal>(10, "PurchaseTurboModal", modal => modal.unlimitedButton = new GameObject("unlimited").AddComponent<AsyncUIElement>());
		ScreenScene.RegisterErrorModal(11);
		KAPurchaseTurboModal.Present();
		Engine.RunFrames(5);
		KAPurchaseTurboModal purchase = GLTUI.GetScreen<KAPurchaseTurboModal>();
		Assert.True(purchase.IsVisible);

		// Nothing pays here, so the modal is expected to close, the error modal to show, and
		// neither the full game nor turbo to be granted.
		purchase.OnUnlockPressed();
		Engine.RunFrames(5);
		KAErrorModal error = GLTUI.GetScreen<KAErrorModal>();
		try {
			Assert.False(purchase.IsVisible);
			Assert.True(error.IsVisible);
			Assert.False(KASettings.FullGame || KASettings.CanUseTurbo);
		} finally {
			// Hiding the error modal and forgetting the screens come before the last check, which
			// expects no modal to remain displayed.
			error.Hide(true);
			ScreenScene.Forget();
		}
		Assert.False(DORVEZAModal.ModalDisplayed);
	}

	[Fact]
	public void FullGamePaidFillsTheLivesAndSwitchesTheHeartGem() {
		KAHeartGem gem = null;
		Engine.Build(() => {
			gem = new GameObject("gem").AddComponent<KAHeartGem>();
			// These are two separate instances, so Assert.Same can tell which one the gem's
			// renderer holds.
			gem.defaultMaterial = new Material(Shader.Find("Standard"));
			gem.premiumMaterial = new Material(Shader.Find("Standard"));
		});
		try {
			// One life is used, so HasAllLives is false before the purchase.
			KALifeManager.UseLife();
			Assert.False(KALifeManager.HasAllLives);
			Assert.Same(gem.defaultMaterial, gem.meshRenderer.sharedMaterial);

			// Unlocking is expected to refill the lives and switch the gem to the premium
			// material; after that, UseLife still leaves Count at 3.
			KASettings.UnlockFullGame();
			Assert.True(KASettings.FullGame);
			Assert.True(KALifeManager.HasAllLives);
			Assert.True(KALifeManager.UseLife());
			Assert.Equal(3, KALifeManager.Count);
			Assert.Same(gem.premiumMaterial, gem.meshRenderer.sharedMaterial);
		} finally {
			UnityEngine.Object.DestroyImmediate(gem.gameObject);
		}
	}
}
