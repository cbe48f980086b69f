/*
 * Static analytics front end that sends events to Countly. Every public entry point calls Init,
 * which creates a persistent FBAnalyticsHelper once. All events go through LogEvent, which adds
 * the device type and the highscore flag, converts the parameters to strings, and emits outside
 * the editor. Timed events store a real-time start per name and report the elapsed seconds as the
 * sum. Counted events build up per name and are reported as the sum when saved, then reset to
 * zero.
 */
using UnityEngine;
using System.Collections.Generic;
using KANO;
using DORVEZA.Extensions.Dictionary_;

namespace DORVEZA.FBook {
	public static class FBAnalytics {
		static FBAnalyticsHelper analyticsHelper = null;

		static bool isInitialised = false;

		static readonly string kIAP_Consumeable = "iap_consumeable";

		static readonly string kIAP_Purchase = "iap_purchase";
		
		static readonly string kDevice_Type = "device_type";

		static readonly string kAppOpenedWithNotification = "app_opened_with_notification";
		static readonly string kNotificationKey			  = "notification_key";
		static readonly string kNotificationFireDate	  = "notification_fire_date";
		static readonly string kNotificationOpenDate	  = "notification_open_date";
		static readonly string kNotificationResponseTime  = "notification_response_time";

		static readonly string kMeta_FriendCount = "total_friends";
		static readonly string kMeta_FriendWithGameCount = "total_friends_with_game";
		static readonly string kMeta_Score		 = "score";
		static readonly string kMeta_BeatHighScore = "beat_highscore";

		/// <summary>
		/// Maps an event name to Time.realtimeSinceStartup at its start. Created on first use.
		/// </summary>
		static Dictionary<string, float> _timedEventDict = null;
		static Dictionary<string, float> TimedEventDict {
			get {
				if (_timedEventDict == null) {
					_timedEventDict =new Dictionary<string, float>();
				}
				return _timedEventDict;
			}
		}

		/// <summary>
		/// Maps an event name to its pending instance count. Created on first use.
		/// </summary>
		static Dictionary<string, int> _countedEventDict = null;
		static Dictionary<string, int> CountedEventDict {
			get {
				if (_countedEventDict == null) {
					_countedEventDict = new Dictionary<string, int>();
				}
				return _countedEventDict;
			}
		}

		/// <summary>
		/// The flag is set first, so any later call returns at once. The helper object keeps itself
		/// alive across scene loads, which lets it flush counts on pause or quit.
		/// </summary>
		private static void Init() {
			if (isInitialised) {
				return;
			}
			isInitialised = true;
			// button clicks need something to persist outside of the scene
			var go = new GameObject("FBAnalyticsHelper");
			analyticsHelper = go.AddComponent<FBAnalyticsHelper>();
		}

		/// <summary>
		/// Passed by ref so that a null argument is replaced by a new dictionary the caller then
		/// uses. Dictionary.Add throws on a duplicate key, so caller parameters must not already
		/// hold "device_type" or "beat_highscore".
		/// </summary>
		private static void AddEventMetadata(ref Dictionary<string, object> parameters) {
			if (parameters == null) {
				parameters = new Dictionary<string, object>();
			}
			// ADD: Device_type
			parameters.Add(kDevice_Type, DORVEZADevice.Name);
			// ADD: Highscore flag
			parameters.Add(kMeta_BeatHighScore, KAStats.BeatHighscore);
		}

		/// <summary>
		/// Each event has a count of 1, and Sum is set only when a value is given. Parameters are
		/// never null after the metadata step, so segmentation is always filled. Nothing is sent
		/// from the editor.
		/// </summary>
		public static void LogEvent(string eventName, float? valueToSum = null, Dictionary<string, object> parameters = null) {
			Init();
			AddEventMetadata(ref parameters);
			Countly.Event e = new Countly.Event();
			e.Count = 1;
			e.Key = eventName;
			if (valueToSum.HasValue)
				e.Sum = valueToSum.Value;

			if (parameters != null)
				e.Segmentation = parameters.ToStringDictionary();
			
			if (!Application.isEditor)
				CountlyManager.Emit(e);
		}

		public static void LogScore(int score) {
			Init();
			// The score argument becomes the event's sum, while the parameters carry
			// KAStats.CurrentScore under "score".
			var parameters = new Dictionary<string, object> { {kMeta_Score, KAStats.CurrentScore } };
			LogEvent(KANO.Event.Score, score, parameters);
		}

		public static void LogLevel(int levelNumber) {
			Init();
			LogEvent("AchievedLevel", null, new Dictionary<string, object> { {"Level",  levelNumber} });
		}

		public static void LogTutorialCompleted() {
			Init();
			LogEvent("CompletedTutorial", null, null);
		}
		
		public static void LogIAP(float price, string ContentID, string ContentType, string Currency = "USD") {
			Init();
			LogEvent("Purchased", price, new Dictionary<string, object> { {"ContentID",  ContentID},
				{"ContentType", ContentType },
				{ "Currency", Currency} 
			});
		}
		
		public static void LogNotificationResponse(string notificationKey, System.DateTime fireDate, System.DateTime openDate) {
			Init();
			// Response time is the open time minus the fire time. An app opened 150 seconds after
			// the notification fired sends a sum of 150 and a response time string of "00:02:30".
			var timeSince = openDate.Subtract(fireDate);
			LogEvent(kAppOpenedWithNotification, (float)timeSince.TotalSeconds,
				new Dictionary<string, object> {
					{ kNotificationKey , notificationKey },
					{ kNotificationFireDate, fireDate.ToString() },
					{ kNotificationOpenDate, openDate.ToString() },
					{ kNotificationResponseTime, timeSince.ToString() },
				}
			);
			Debug.Log(string.Format("Log notification response: {0}, opened within {1}", notificationKey, timeSince.ToString()));
		}
		
		public static void StartTimedEvent(string eventName) {
			Init();
			// Starting the same name again overwrites its earlier start time.
			TimedEventDict[eventName] = Time.realtimeSinceStartup;
			Debug.Log(string.Format("FBAnalytics: StartTimedEvent: '{0}' @ {1}", eventName, Time.realtimeSinceStartup));
		}
		
		public static void StopTimedEvent(string eventName) {
			Init();
			Debug.Log(string.Format("FBAnalytics: StopTimedEvent: '{0}' @ {1}", eventName, Time.realtimeSinceStartup));
			// Stopping a name that was never started only writes the debug line and sends no
			// event.
			if (TimedEventDict.ContainsKey(eventName)) {
				var oldTime = TimedEventDict[eventName];
				LogTimedEvent(eventName, Time.realtimeSinceStartup - oldTime);
				TimedEventDict.Remove(eventName);
			}
		}
		
		private static void LogTimedEvent(string eventName, float duration) {
			// Sends the duration in seconds as the sum, with only the standard metadata as
			// parameters.
			LogEvent(eventName, duration);
		}

		public static void AddEventInstance(string eventName, int incrementBy = 1) {
			Init();
			IncrementEventInstanceCount(eventName, incrementBy);
		}

		/// <summary>
		/// Saves the event instance.
		/// </summary>
		/// <remarks>
		/// THIS IS IMPORTANT: it logs the count that has been added via AddEventInstance(string key)
		/// </remarks>
		/// <param name="eventName">Event name.</param>
		public static void SaveEventInstance(string eventName) {
			Init();
			// Two AddEventInstance calls for the same name and then a save send that name with a
			// sum of 2. A count of zero sends nothing, and the count resets either way.
			int count = EventInstanceCountWithKey(eventName);
			if (count > 0) {
				LogEvent(eventName, count);
			}
			ResetEventInstanceCountWithKey(eventName);
		}

		private static void IncrementEventInstanceCount(string eventName, int incrementBy = 1) {
			// A name seen for the first time starts at zero before being incremented.
			if (!CountedEventDict.ContainsKey(eventName)) {
				ResetEventInstanceCountWithKey(eventName);
			}
			CountedEventDict[eventName] += incrementBy;
		}

		private static int EventInstanceCountWithKey(string eventName) {
			if (CountedEventDict.ContainsKey(eventName)) {
				return CountedEventDict[eventName];
			}
			return 0;
		}
		
		private static void ResetEventInstanceCountWithKey(string eventName) {
			CountedEventDict[eventName] = 0;
		}

	}
}
