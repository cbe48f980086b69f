/*
 * One local notification the game schedules: its key, message, fire date, action and sound, and the
 * options it is delivered with. Its user info carries the key and the fire date (with any extra
 * entries given), which the device hands back when the player opens it. It describes itself to
 * analytics as segmentation data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DORVEZA.Analytics;

namespace DORVEZA.Notify
{
	public class Notification : ISegmentable
	{
		const string NotificationKey = "notification_key";
		const string FireDateKey = "fire_date";

		static readonly Regex EscapedCharacter = new Regex(@"\\u([0-9a-fA-F]{4})");

		public string Key { get; private set; }
		public string Message { get; private set; }
		public DateTime FireDate { get; private set; }
		public string Action { get; private set; }
		public string Sound { get; private set; }
		public bool HasAction { get; private set; }
		public bool IncrementBadge { get; private set; }
		public bool RepeatDaily { get; private set; }
		public bool Silent { get; private set; }
		public bool ReplaceExisting { get; private set; }
		public Dictionary<string, string> UserInfo { get; private set; }

		/// <param name="unescapeMessage">The message holds escaped characters ("\ue022") to turn into the characters (emoji).</param>
		/// <param name="replaceExisting">Registering it first cancels the notifications scheduled under the same key.</param>
		/// <param name="userInfo">Extra user info entries, or null.</param>
		public Notification(string key, string message, DateTime fireDate, string action, string sound, bool hasAction, bool incrementBadge, bool repeatDaily, bool silent, bool unescapeMessage, bool replaceExisting, Dictionary<string, string> userInfo)
		{
			Key = key;
			Message = unescapeMessage ? Unescape(message) : message;
			FireDate = fireDate;
			Action = action;
			Sound = sound;
			HasAction = hasAction;
			IncrementBadge = incrementBadge;
			RepeatDaily = repeatDaily;
			Silent = silent;
			ReplaceExisting = replaceExisting;

			UserInfo = new Dictionary<string, string>();
			UserInfo[NotificationKey] = key;
			UserInfo[FireDateKey] = fireDate.ToString("s");
			if (userInfo != null)
			{
				foreach (KeyValuePair<string, string> entry in userInfo)
				{
					UserInfo[entry.Key] = entry.Value;
				}
			}
		}

		static string Unescape(string message)
		{
			if (message == null)
			{
				return null;
			}
			return EscapedCharacter.Replace(message, match => ((char)Convert.ToInt32(match.Groups[1].Value, 16)).ToString());
		}

		public IDictionary GetSegmentationData(params string[] filterKeys)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string> entry in UserInfo)
			{
				data[entry.Key] = entry.Value;
			}
			return data;
		}

		public override string ToString()
		{
			return "Notification '" + Key + "' at " + FireDate.ToString("s") + ": " + Message;
		}
	}
}
