/* Stand-in for the Unity engine: Application (scene loading through the player loop, quit,
 * platform facts), Time on the player loop's fixed step, and Screen as the host sets it. */
using System;

namespace UnityEngine {

	public enum RuntimePlatform {
		IPhonePlayer,
		Android
	}

	public enum ThreadPriority {
		Normal,
		High
	}

	public static class Application {
		public static bool isEditor {
			get { return false; }
		}

		public static bool isPlaying {
			get { return true; }
		}

		/// <summary>
		/// Always IPhonePlayer in this stub, whatever runs it, unlike Unity, which reports the real
		/// platform.
		/// </summary>
		public static RuntimePlatform platform {
			get { return RuntimePlatform.IPhonePlayer; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// The program's folder, where the build puts the game's data (Resources/...).
		public static string dataPath { get; } = AppContext.BaseDirectory;

		public static int loadedLevel {
			get { return Engine.LoadedLevel; }
		}

		public static string loadedLevelName {
			get { return Engine.LoadedLevelName; }
		}

		public static void LoadLevel(int index) {
			Engine.RequestLoad(index);
		}

		public static void LoadLevel(string name) {
			Engine.RequestLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(int index) {
			return Engine.RequestLoadAsync(index, false);
		}

		public static AsyncOperation LoadLevelAsync(string levelName) {
			return Engine.RequestLoadAsync(levelName, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index) {
			return Engine.RequestLoadAsync(index, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) {
			return Engine.RequestLoadAsync(levelName, true);
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// Only logs in this stub; Unity hands the URL to the system to open.
		/// </summary>
		public static void OpenURL(string url) {
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Only logs in this stub; Unity writes the screenshot file.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) {
			Debug.Log("Application.CaptureScreenshot: " + filename + " (nothing is drawn here)");
		}
	}

	public static class Time {
		static float scaledTime, unscaledTimeValue, fixedTimeValue, delta, unscaledDelta;
		static bool inFixedStep;

		public static float timeScale { get; set; } = 1f;

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; private set; }

		public static float time {
			get { return inFixedStep ? fixedTimeValue : scaledTime; }
		}

		public static float deltaTime {
			get { return inFixedStep ? fixedDeltaTime : delta; }
		}

		public static float unscaledTime {
			get { return unscaledTimeValue; }
		}

		public static float unscaledDeltaTime {
			get { return unscaledDelta; }
		}

		/// <summary>
		/// Moves only once per frame in this stub, unlike Unity's, which reads the real clock on
		/// each call.
		/// </summary>
		public static float realtimeSinceStartup {
			get { return unscaledTimeValue; }
		}

		internal static void BeginFrame(float step) {
			frameCount++;
			unscaledDelta = step;
			unscaledTimeValue += step;
			delta = step * timeScale;
			scaledTime += delta;
		}

		// Moves fixed time on by one step while it lags the frame's time.
		internal static bool NextFixedStep() {
			if (fixedTimeValue + fixedDeltaTime > scaledTime + 1e-6f || fixedDeltaTime <= 0f) {
				return false;
			}
			fixedTimeValue += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() {
			inFixedStep = false;
		}

		internal static void LevelLoaded() {
		}

		internal static void Reset() {
			scaledTime = unscaledTimeValue = fixedTimeValue = delta = unscaledDelta = 0f;
			inFixedStep = false;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public struct Resolution {
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen {
		public static int width { get; internal set; } = 640;

		public static int height { get; internal set; } = 1136;

		public static float dpi { get; internal set; } = 326f;

		public static Resolution currentResolution {
			get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
		}

	}
}
