/* Stand-in for the device's native side (not rebuilt): its local notification centre and its share sheet.
 * Notifications are kept in memory with the app's badge number; scheduling, cancelling and badge changes
 * print. The first request for permission shows the device's alert, which takes the app to the background
 * and back (OnApplicationPause true, then false, to every live script); the player allows. The host opens
 * a notification with LocalNotifications.Open, which sends OnLocalNotification("key=value&...") to every
 * live script, as the native bridge does, and raises Opened. The share sheet logs what it was handed,
 * and answers "not completed" (nobody is there to pick an app). */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NativeDevice {

	public class ScheduledNotification {
		public string Id;
		public string Message;
		public DateTime FireDate;
		public string Action;
		public string Sound;
		public int BadgeNumber;
		public Dictionary<string, string> UserInfo = new Dictionary<string, string>();

		/// The user info as the native bridge hands it over: "key=value&key=value".
		public string UserInfoString {
			get { return string.Join("&", UserInfo.Select(pair => pair.Key + "=" + pair.Value)); }
		}

		public override string ToString() {
			return "'" + Id + "' at " + FireDate.ToString("u") + ": " + Message;
		}
	}

	public static class LocalNotifications {
		static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

		/// Raised when the host opens a notification, after the scripts got OnLocalNotification.
		public static event Action<ScheduledNotification> Opened;

		/// Whether the game asked the device for permission to notify.
		public static bool Registered { get; private set; }

		static int badgeNumber;

		/// The number on the app icon.
		public static int BadgeNumber {
			get { return badgeNumber; }
			set {
				if (value != badgeNumber) {
					Debug.Log("Device: badge number " + value);
				}
				badgeNumber = value;
			}
		}

		public static IReadOnlyList<ScheduledNotification> Scheduled {
			get { return scheduled; }
		}

		public static void RegisterForNotifications() {
			if (Registered) {
				return;
			}
			Debug.Log("Device: asks the player to allow notifications");
			Engine.SendToAll("OnApplicationPause", true);
			Registered = true;
			Debug.Log("Device: registered for local notifications");
			Engine.SendToAll("OnApplicationPause", false);
		}

		public static void Schedule(ScheduledNotification notification) {
			scheduled.Add(notification);
			Debug.Log("Device: notification scheduled " + notification);
		}

		/// Cancels every scheduled notification with this id.
		public static void Cancel(string id) {
			int count = scheduled.RemoveAll(n => n.Id == id);
			Debug.Log("Device: " + count + " notification(s) '" + id + "' cancelled");
		}

		public static void CancelAll() {
			Debug.Log("Device: all " + scheduled.Count + " notification(s) cancelled");
			scheduled.Clear();
		}

		/// Host: the player taps the scheduled notification with this id; answers false when there is none.
		public static bool Open(string id) {
			ScheduledNotification notification = scheduled.FirstOrDefault(n => n.Id == id);
			if (notification == null) {
				return false;
			}
			Open(notification);
			return true;
		}

		/// Host: the player taps this notification (it leaves the schedule).
		public static void Open(ScheduledNotification notification) {
			scheduled.Remove(notification);
			Debug.Log("Device: notification opened " + notification);
			Engine.SendToAll("OnLocalNotification", notification.UserInfoString);
			Opened?.Invoke(notification);
		}

		/// Host or tests: back to a fresh install.
		public static void Clear() {
			scheduled.Clear();
			badgeNumber = 0;
			Registered = false;
		}
	}

	public static class NativeShare {
		public static void ShareText(string text, string subject, Vector2 point, Action<bool, string> callback) {
			Debug.Log("Device: share sheet for '" + subject + "': " + text);
			if (callback != null) {
				callback(false, null);
			}
		}
	}
}
