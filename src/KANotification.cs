using System;
using UnityEngine;
using System.Collections.Generic; // For Dictionary<>
using System.Text.RegularExpressions; //for Regex

public static class KANotification
{
	// Keys for dictionary
	static readonly string kNotificationKey = "notification_key";
	static readonly string kFireDate = "fire_date";
	static readonly string kLocalizationSheetName = "NOTIFICATIONS";

	// Regex pattern to replace localised content in notifications
	static string fieldRegexPattern = @"\$\[([\w\W]+?)\]";

	// Random life recovered messages taunting coins in shop
	static string[] kLivesRecoveredMessages = new string[] {
		// 5440, 5441, 5442, 5443
		// \E022	\E327
		"\ue022 $[LIFE_RECOVERED_1]",
		"\ue327 $[LIFE_RECOVERED_2]",
		"$[LIFE_RECOVERED_3]",
		"$[LIFE_RECOVERED_4]",
	};

	// Random life recovered messages taunting coins in shop
	static string[] kFBEnabledLivesRecoveredMessages = new string[] {
		// 5444, 5445, 5446, 5447, and \E10E
		// \E022	\E327
		"\ue022 $[LIFE_RECOVERED_5]",
		"\ue327 $[LIFE_RECOVERED_6]",
		"$[LIFE_RECOVERED_7]",
	};
	
	// Random reminder messages taunting coins in shop
	static string[] kReminderMessages = new string[] {
		// 5435, 5436, 5438, 5439
		// \E11D
		"$[PROMPT_1]",
		"$[PROMPT_2] \ue11d",
		"$[PROMPT_3]"
	};

	// Random reminder messages taunting coins in shop
	static string[] kFBEnabledReminderMessages = new string[] {
		// 5435, 5436, 5437, 5438, 5439 and \E10E
		// \E11D
		"$[PROMPT_4]",
		"$[PROMPT_5] \ue11d ",
		"$[PROMPT_6]",
		"\ue10e $[PROMPT_7]",

	};

	/// <summary>
	/// Regular expression used to find localised content in notifications
	/// </summary>
	static Regex FieldRegex
	{
		get
		{
			if (fieldRegex == null)
			{
				fieldRegex = new Regex(fieldRegexPattern);
			}
			return fieldRegex;
		}
	}

	static Regex fieldRegex;

	/// <summary>
	/// Gets a random life recovered message from life notification messages
	/// </summary>
	/// <value>The random life recovery message.</value>
	static string RandomLivesRecoveredMessage
	{
		get
		{
			return GetLocalisedString(kLivesRecoveredMessages[UnityEngine.Random.Range(0, kLivesRecoveredMessages.Length)]);
		}
	}

	/// <summary>
	/// Gets a random reminder message from game notification messages
	/// </summary>
	/// <value>The random reminder message.</value>
	static string RandomReminderMessage
	{
		get
		{
			return GetLocalisedString(kReminderMessages[UnityEngine.Random.Range(0, kReminderMessages.Length)]);
		}
	}

	/// <summary>
	/// Replaces localisation tags in notifications with strings from localisation sheet
	/// </summary>
	/// <param name="notifictionFormat">Notifiction format.</param>
	/// <returns>Notification string with all fields replaced</returns>
	static string GetLocalisedString (string notifictionFormat)
	{
		Match match = FieldRegex.Match (notifictionFormat);
		string localisedContent = notifictionFormat;
		while (match.Success) 
		{
			string key = match.Groups [1].Value;
			string localiseString = Language.Get(key, kLocalizationSheetName);
			if(!string.IsNullOrEmpty(localiseString))
			{
				localisedContent = localisedContent.Replace (match.Groups[0].Value, localiseString);
			}
			match = match.NextMatch ();
		}
		return localisedContent;
	}

	#region Local Notifications

	public static void RemoveLifeRecoveryNotifications()
	{
		DORVEZA.Notify.Manager.Cancel (LORRITRA.Notification.LivesRecovered);
		DORVEZA.Notify.Manager.Cancel (LORRITRA.Notification.Reminder);
	}

	public static void RegisterLivesRecovered()
	{
		Debug.Log ("RegisterLivesRecovered");

		string livesRecoveredMsg = RandomLivesRecoveredMessage;
		
		DORVEZA.Notify.Notification lifeNotification = new DORVEZA.Notify.Notification(LORRITRA.Notification.LivesRecovered, livesRecoveredMsg, DateTime.Now.Add(KALifeManager.TimeUntilAllLivesRecovered), "play", "notification.wav", true, false, false, false, livesRecoveredMsg.Contains("\\ue"), false, null);
		Debug.Log ("REGISTER: " + livesRecoveredMsg);
		DORVEZA.Notify.Manager.Register (lifeNotification);

	}

	public static void RegisterReminderNotification()
	{
		Debug.Log ("RegisterReminderNotification"); 

		Debug.Log ("KANotification: Register Reminder");

		string reminderMsg = RandomReminderMessage;

		DORVEZA.Notify.Notification reminderNotification =
				new DORVEZA.Notify.Notification (LORRITRA.Notification.Reminder, reminderMsg, DateTime.Now.Add (KALifeManager.TimeUntilAllLivesRecovered.Add (new TimeSpan (1, 30, 0))), "play", "notification.wav", true, false, false, false, reminderMsg.Contains ("\\ue"), false, null);


		DORVEZA.Notify.Manager.Register (reminderNotification);
	}

	public static void RegisterFutureReminderNotification()
	{

		Debug.Log ("RegisterFutureReminderNotification"); 

		Debug.Log ("KANotification: Register Future Reminder");

		string reminderMsg = RandomReminderMessage;
		
		DORVEZA.Notify.Notification reminderNotification =
			new DORVEZA.Notify.Notification (
				LORRITRA.Notification.ReminderNextDay, 
				reminderMsg, 
				DateTime.Now.Add (KALifeManager.TimeUntilAllLivesRecovered.Add (new TimeSpan (25, 30, 0))), 
				"play", 
				"notification.wav", 
				true, 
				false, 
				false, 
				false, 
				reminderMsg.Contains ("\\ue"),
				false,
				null);

		DORVEZA.Notify.Manager.Register (reminderNotification);
	}
	#endregion


	/**
	* Handle notifications from local notification handling in the native notificaiton responders
	* @param userInfoDictionary The Notification's userInfo object that contains information about the event
	*/
	public static void OnNotification(Dictionary<string, string> userInfoDictionary)
	{
		string notificationKey = userInfoDictionary[kNotificationKey];
		Debug.Log ("OnNotification: " + notificationKey + " fired at " + userInfoDictionary[kFireDate]);
		KANotificationHandler.Process(notificationKey, userInfoDictionary);
	}

}
