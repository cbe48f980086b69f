/* Test helper: gives each test a fresh engine world, the game's static state as a new run of the app has it and its own PlayerPrefs file, one test at a time, and boots the start's scenes to the menu. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ByName", "Game.Tests")]

public abstract class World : IDisposable {
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected World() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		Engine.Reset();
		// Modals of an earlier test went with its objects without being hidden.
		typeof(DORVEZAModal).GetField("modalDisplayCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		// PrefabManager's pools are static, built once per run of the app from that run's objects; a new run has none.
		foreach (FieldInfo field in typeof(PrefabManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) {
			field.SetValue(null, null);
		}
		NewRun();
	}

	/// The game state, screen lists and lives are static and outlive an earlier world; a new run of
	/// the app starts with none.
	protected static void NewRun() {
		KAGameStateManager.SetGameState(KAGameState.Loading);
		ScreenScene.Forget();
		LifeManagerRestart.Now();
	}

	/// Boots the start's scenes to the menu.
	protected static void Boot() {
		Scenes.Register();
		Engine.LoadScene(Scenes.Entry);
		Engine.RunFrames(300);
		Assert.Equal(KAGameState.Menu, KAGameStateManager.GameState);
	}

	public virtual void Dispose() {
		Engine.Reset();
		File.Delete(prefsPath);
	}
}

/* Runs the test classes in the order of their names, the same order every run: the game keeps
 * static state that a class's tests leave behind. */
public class ByName : ITestCollectionOrderer {
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections) {
		return testCollections.OrderBy(collection => collection.DisplayName, StringComparer.Ordinal);
	}
}
