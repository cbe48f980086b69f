/* Test helper: gives each test a fresh engine world and its own PlayerPrefs file, one test at a time. */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable {
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected World() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		Engine.Reset();
	}

	public virtual void Dispose() {
		Engine.Reset();
		File.Delete(prefsPath);
	}
}
