/*
 * Wraps Unity PlayerPrefs for ints, floats, strings and bools and tells registered responders when
 * a key they watch is written. Every Set method writes the value and then notifies the responders
 * whose DataKey matches; nothing is flushed to disk until Save is called. The Get methods that
 * take a default store it when the key is absent, so a first read also counts as a write and fires
 * notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using DORVEZA;

public static class DORVEZABasicData
{
		/// <summary>
		/// Duplicates are allowed, so a responder added twice is notified twice; Remove drops one
		/// occurrence per call.
		/// </summary>
		private static List<IGLTDataResponder> dataResponders = new List<IGLTDataResponder>();

		public static void RegisterDataResponder(IGLTDataResponder dataResponder)
		{
			dataResponders.Add(dataResponder);
		}

		public static void UnregisterDataResponder(IGLTDataResponder dataResponder)
		{
			dataResponders.Remove(dataResponder);
		}

		private static void OnDataUpdated(string key)
		{
			if( dataResponders == null ) { return; }
			
			foreach (IGLTDataResponder dataResponder in dataResponders)
			{
				// Null entries in the list are skipped.
				if (dataResponder == null){ }
				else if (dataResponder.DataKey == key)
				{
					dataResponder.OnDataChanged();
				}
			}
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			OnDataUpdated(key);
		}
		
		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
			OnDataUpdated(key);
		}
		
		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			OnDataUpdated(key);
		}

		public static void SetBool(string key, bool value)
		{
			// Bools are stored as 1 or 0; GetBool treats any stored value other than 1 as false.
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			OnDataUpdated(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			if( PlayerPrefs.HasKey( key ) )
			{
				return PlayerPrefs.GetInt(key);
			}
			else {
				SetInt(key, defaultValue);
				return defaultValue;
			}
		}

		/// <summary>
		/// Compares the value against the stored score in PlayerPrefs.
		/// </summary>
		public static void SetHighInt(string key, int newValue )
		{
			// A missing key is first stored as 0, so only positive values can replace it. With 5
			// stored, 7 is written and 3 is ignored.
			int currentValue = GetInt( key, 0 );

			if( newValue > currentValue )
			{
				DORVEZABasicData.SetInt( key, newValue );
			}
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0.0f);
		}
		
		public static float GetFloat(string key, float defaultValue)
		{
			if( PlayerPrefs.HasKey( key ) )
			{	
				return PlayerPrefs.GetFloat(key);
			}
			else {
				SetFloat(key, defaultValue);
				return defaultValue;
			}
		}
		
		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}
		
		public static string GetString(string key, string defaultValue)
		{
			if( PlayerPrefs.HasKey( key ) )
			{
				return PlayerPrefs.GetString(key);
			}
			else {
				SetString(key, defaultValue);
				return defaultValue;
			}
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			if( PlayerPrefs.HasKey( key ) )
			{
				return PlayerPrefs.GetInt(key) == 1;
			}
			else {
				SetBool(key, defaultValue);
				return defaultValue;
			}
		}
		
		public static void Save()
		{
			PlayerPrefs.Save();
		}
		
		public static void SetValue( string key, int val ) 	 { DORVEZABasicData.SetInt( key, val ); 	}
		public static void SetValue( string key, bool val )   { DORVEZABasicData.SetBool( key, val );	}
		public static void SetValue( string key, string val) { DORVEZABasicData.SetString( key, val ); }
		/// <summary>
		/// The int and string overloads read PlayerPrefs directly and store no default, unlike the
		/// bool overload, which goes through GetBool.
		/// </summary>
		public static void GetValue( string key, out int val )    { val = PlayerPrefs.GetInt( key, 0 ); }
		public static void GetValue( string key, out bool val )   { val = DORVEZABasicData.GetBool( key, false ); }
		public static void GetValue( string key, out string val ) { val = PlayerPrefs.GetString( key, string.Empty ); }

		

}
