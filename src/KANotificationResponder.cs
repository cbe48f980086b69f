using System;
using System.Collections.Generic; // for Dictionary
using UnityEngine;

/*
 * KANotificationResponder Script
 * Controls pop up when notification tapped in notification center.
 * Ensure KANotification has a handler for each notification type.
 */
public class KANotificationResponder : PersistentInstance<KANotificationResponder>
{
	public void OnLocalNotification(string userInfoString)
	{
		Debug.Log("ParseUserInfo: " + userInfoString);

		// Convert user info string to dictionary
		Dictionary<string,string> userInfoDictionary = ParseUserInfoString(userInfoString);

		// if userInfoDictionary is null then the user info string was empty
		if(userInfoDictionary != null)
		{
			KANotification.OnNotification(userInfoDictionary);
		}
		else
		{
			Debug.LogError(string.Format("Error parsing user info dictionary string: \"{0}\"", userInfoString));
		}
	}
	
	private Dictionary<string, string> ParseUserInfoString(string userInfoString)
	{
		if(!string.IsNullOrEmpty(userInfoString))
		{
			// Split on & will give key-value pairs
			string[] keyValuePairStrings = userInfoString.Split('&');
			Dictionary<string,string> userInfoDictionary = new Dictionary<string, string>();

			// split each & separeated string of key value pairs
			foreach(string keyValPair in keyValuePairStrings)
			{
				// Split values
				string[] keyVals = keyValPair.Split('=');

				// Each result from splitting a key-val pair string should have 2 elements, key and a val
				if(keyVals.Length == 2)
				{
					userInfoDictionary.Add(keyVals[0], keyVals[1]);
				}
				// otherwise something when wrong
				else
				{
					Debug.LogError(string.Format("Error parsing string, incorrect key value count {0}, with string \"{1}\"", keyVals.Length, keyValPair));
				}
			}
			return userInfoDictionary;
		}
		return null;
	}
}
