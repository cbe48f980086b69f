/* Stand-in for the Unity engine: Unity Ads as a fresh install with no ad service answers it.
 * Initialize records the game id and test flag; no ad is ever ready, and Show answers its
 * resultCallback with ShowResult.Failed at once. */
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement {
		public static bool isSupported {
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		/// The game id and test flag of the last Initialize call (null before it).
		public static string gameId { get; private set; }
		public static bool testMode { get; private set; }

		public static bool isShowing {
			get { return false; }
		}

		public static void Initialize(string appId, bool testModeEnabled = false) {
			gameId = appId;
			testMode = testModeEnabled;
			isInitialized = true;
			Debug.Log("Advertisement.Initialize('" + appId + "', test mode " + testModeEnabled + ")");
		}

		public static bool IsReady() {
			return false;
		}

		public static bool IsReady(string zoneId) {
			return false;
		}

		public static void Show() {
			Show(null, null);
		}

		public static void Show(string zoneId) {
			Show(zoneId, null);
		}

		public static void Show(string zoneId, ShowOptions options) {
			Debug.LogWarning("Advertisement.Show('" + zoneId + "'): no ad ready, failed");
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Failed);
			}
		}
	}
}
