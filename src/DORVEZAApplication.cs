/*
 * Tells whether the application is in the background and announces when it is about to go
 * there. A hidden listener object, kept across scene loads and made on first use, hears the
 * engine's OnApplicationPause.
 */
using UnityEngine;

public static class DORVEZAApplication {
	static Listener listener;
	static bool inBackground;
	static Callback willEnterBackground;

	/// Whether the application has been paused into the background and not resumed.
	public static bool InBackground {
		get {
			EnsureListener();
			return inBackground;
		}
	}

	/// Raised when the application is paused into the background.
	public static event Callback OnApplicationWillEnterBackground {
		add {
			EnsureListener();
			willEnterBackground += value;
		}
		remove {
			willEnterBackground -= value;
		}
	}

	static void EnsureListener() {
		if (listener == null) {
			// A new listener starts in the foreground (also after the old one was destroyed).
			inBackground = false;
			var listenerObject = new GameObject("DORVEZAApplication");
			listenerObject.hideFlags = HideFlags.HideAndDontSave;
			Object.DontDestroyOnLoad(listenerObject);
			listener = listenerObject.AddComponent<Listener>();
		}
	}

	class Listener : MonoBehaviour {
		void OnApplicationPause(bool paused) {
			inBackground = paused;
			if (paused && willEnterBackground != null) {
				willEnterBackground();
			}
		}
	}
}
