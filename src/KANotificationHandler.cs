using UnityEngine;
using System.Collections;
using System.Collections.Generic; // For dictionaries

public static class KANotificationHandler
{
	// AppStat notifications MUST be processed immediately, this method is called before Init step of main menu.
	public static void Process(string LorritraNotificationKey, Dictionary<string,string> userInfo)
	{
		if(LorritraNotificationKey == LORRITRA.Notification.NotificationRankDrop)
		{
		}
	}

	public static void Resolve(string LorritraNotificationKey, IDictionary userInfo)
	{
		if(LorritraNotificationKey == LORRITRA.Notification.NotificationRankDrop)
		{
		}
	}
}
