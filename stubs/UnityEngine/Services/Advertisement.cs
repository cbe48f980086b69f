/* Stand-in for the Unity engine: Unity Ads as a fresh install with no ad service answers it.
 * Initialize marks it initialized and logs; no ad is ever ready, and Show answers its
 * resultCallback with ShowResult.Failed at once. */
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult {
		Failed,
		Finished
	}

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testModeEnabled = false) {
			isInitialized = true;
			Debug.Log("Advertisement.Initialize('" + appId + "', test mode " + testModeEnabled + ")");
		}

		public static bool IsReady() {
			return false;
		}

		public static void Show(string zoneId, ShowOptions options) {
			Debug.LogWarning("Advertisement.Show('" + zoneId + "'): no ad ready, failed");
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Failed);
			}
		}
	}
}
