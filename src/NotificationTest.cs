/*
 * Logs Unity's application focus, pause and quit callbacks to the console. Focus and pause also
 * call DumpNotifications, and RegisterNotification forwards to the static TestNotification, which
 * returns early when running in the editor.
 */
using UnityEngine;

public class NotificationTest : MonoBehaviour {
	public static void TestNotification () {
		// This should only run on iOS
		if (Application.isEditor) {
			return;
		}
	}

	public static void ClearActiveNotifications () {
	}

	public void RegisterNotification () {
		TestNotification ();
	}
	
	void DumpNotifications () {
	}
	
	void OnApplicationFocus (bool hasFocus) {
		Debug.Log ("OnApplicationFocus: " + hasFocus);
		DumpNotifications ();
	}
	
	void OnApplicationPause (bool isPaused) {
		Debug.Log ("OnApplicationPaused: " + isPaused);
		DumpNotifications ();
	}
	
	void OnApplicationQuit () {
		Debug.Log ("OnApplicationQuit");
	}
}
