/*
 * Persistent object created by FBAnalytics. It survives scene loads and flushes the game-session
 * count through SaveEventInstance when the app pauses or quits.
 */
using UnityEngine;

namespace DORVEZA.FBook {
	public class FBAnalyticsHelper : MonoBehaviour {
		
		void Awake ()
		{
			DontDestroyOnLoad (gameObject);
		}
		
		void OnApplicationPause (bool pauseStatus)
		{
			if (pauseStatus) {
				SaveGameSessionCount ();
			}
		}
		
		void OnApplicationQuit ()
		{
			SaveGameSessionCount ();
		}
		
		void SaveGameSessionCount ()
		{
			FBAnalytics.SaveEventInstance (KANO.Event.GameSessionCountIdentifier);
		}
	}
}
