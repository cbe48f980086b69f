/*
 * Schedules and cancels the game's local notifications on the device, keyed by their notification
 * key, clears the app badge, and raises OnNotificationOpen when the player opens one the game
 * registered (a daily one is then scheduled again a day later). Notifications are enabled once the
 * player let the game notify (GLTiOSNativeCall.RegisterNotifications).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NativeDevice;

namespace DORVEZA.Notify
{
	public static class Manager
	{
		public static event Action<Notification> OnNotificationOpen;

		static readonly Dictionary<ScheduledNotification, Notification> registered = new Dictionary<ScheduledNotification, Notification>();
		static bool initialised;

		public static bool NotificationsEnabled
		{
			get { return LocalNotifications.Registered; }
		}

		public static void Init()
		{
			if (initialised)
			{
				return;
			}
			initialised = true;
			LocalNotifications.Opened += OnDeviceNotificationOpened;
		}

		public static void Register(Notification notification)
		{
			if (notification.ReplaceExisting)
			{
				Cancel(notification.Key);
			}
			Schedule(notification, notification.FireDate);
		}

		public static void Cancel(string key)
		{
			LocalNotifications.Cancel(key);
			foreach (ScheduledNotification scheduled in registered.Keys.Where(scheduled => scheduled.Id == key).ToList())
			{
				registered.Remove(scheduled);
			}
		}

		/// <param name="cancelNotifications">Also cancels every scheduled notification.</param>
		public static void RemoveNotificationBadge(bool cancelNotifications)
		{
			LocalNotifications.BadgeNumber = 0;
			if (cancelNotifications)
			{
				LocalNotifications.CancelAll();
				registered.Clear();
			}
		}

		static void Schedule(Notification notification, DateTime fireDate)
		{
			ScheduledNotification scheduled = new ScheduledNotification();
			scheduled.Id = notification.Key;
			scheduled.Message = notification.Message;
			scheduled.FireDate = fireDate;
			scheduled.Action = notification.HasAction ? notification.Action : null;
			scheduled.Sound = notification.Silent ? null : notification.Sound;
			scheduled.BadgeNumber = notification.IncrementBadge ? LocalNotifications.BadgeNumber + 1 : 0;
			foreach (KeyValuePair<string, string> entry in notification.UserInfo)
			{
				scheduled.UserInfo[entry.Key] = entry.Value;
			}
			registered[scheduled] = notification;
			LocalNotifications.Schedule(scheduled);
		}

		static void OnDeviceNotificationOpened(ScheduledNotification scheduled)
		{
			Notification notification;
			if (!registered.TryGetValue(scheduled, out notification))
			{
				return;
			}
			registered.Remove(scheduled);
			if (notification.RepeatDaily)
			{
				Schedule(notification, scheduled.FireDate.AddDays(1));
			}
			Debug.Log("Notify: opened " + notification);
			if (OnNotificationOpen != null)
			{
				OnNotificationOpen(notification);
			}
		}
	}
}
