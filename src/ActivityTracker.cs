/*
 * Measures how long the app is in the foreground and keeps those spans as a static list of
 * DateTimeRange entries saved through DORVEZABasicData. Setup loads the saved list and opens a
 * span. Pausing on device or quitting closes the span, records it and saves; unpausing opens a new
 * span. A span that begins shortly after the previous one ended extends that entry instead of
 * adding another. The list is exposed through TimeRanges for the dump label and the graph.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DORVEZA.Analytics;
using System.Text;

public class ActivityTracker : PersistentInstance<ActivityTracker> {
	
	/// <summary>
	/// Gap in seconds below which a new span is merged into the previous entry.
	/// </summary>
	static readonly float successiveCollapseBias = 120f; // 2 minutes
	static readonly string DataKey = "at_test";
	static readonly char EntryDelimiter = '*';
	
	static bool isActive = false;
	static List<DateTimeRange> timeRanges = new List<DateTimeRange>();
	public static List<DateTimeRange> TimeRanges { get { return timeRanges; }}
	
	static DateTime currentActivityStartTime;

	static void StartTracking() {
		// Opening is skipped while a span is already open, and StopTracking does nothing when none
		// is open, so repeated pause or quit callbacks record each span once.
		if (!isActive) {
			isActive = true;
			
			currentActivityStartTime = DateTime.Now;
			Debug.Log("Start Activity Tracking @ " + currentActivityStartTime.ToString());
		}
	}
	
	static void StopTracking() {
		if (isActive) {
			Debug.Log("Stop Activity Tracking @ " + DateTime.Now.ToString());
			
			TrackTimeInterval(currentActivityStartTime, DateTime.Now);
			isActive = false;
		}
	}
	
	static void TrackTimeInterval(DateTime startTime, DateTime endTime) {
		TimeSpan duration = endTime.Subtract(startTime);
		Debug.Log("Interval duration: " + duration.TotalSeconds + " < " + successiveCollapseBias + "  ( " + duration.ToString() + ")" + startTime + "," + endTime );
		
		if (timeRanges.Count > 0) {
			DateTimeRange prevTimeRange = timeRanges[timeRanges.Count-1];
			TimeSpan prevDuration = startTime.Subtract(prevTimeRange.end);
			// Example: the previous entry ends 10:00:00 and the new span starts 10:01:30, a 90 s
			// gap, so that entry's end moves to the new end and nothing is added. A zero or
			// negative gap, or one of 120 s or more, adds a new entry. The change sticks because
			// DateTimeRange is a class held by reference in the list.
			if (prevDuration.TotalSeconds > 0 && prevDuration.TotalSeconds < successiveCollapseBias) {
				prevTimeRange.end = endTime;
				return;
			}
		}
		
		if (startTime.DayOfWeek != endTime.DayOfWeek) {
		}
		DayOfWeek day = startTime.DayOfWeek;
		int weekday = (int)day;
		DateTimeRange timeRange = new DateTimeRange(startTime, endTime);
		timeRanges.Add(timeRange);
	}
	
	static void Save() {
		DORVEZABasicData.SetString(DataKey, GetSaveString());
		DORVEZABasicData.Save();
	}
	
	static string GetSaveString() {
		StringBuilder builder = new StringBuilder();
		// Entries are joined by '*' with none after the last, each written as start|end.
		for (int i=0; i<timeRanges.Count; i++) {
			builder.Append(timeRanges[i].ToString());
			if (i<timeRanges.Count-1) {
				builder.Append(EntryDelimiter);
			}
		}
		return builder.ToString();
	}
	
	static void Load() {
		string rawData = DORVEZABasicData.GetString(DataKey, string.Empty);
		ParseDataString(rawData);
		
		Debug.Log(string.Format("Loaded {0} time ranges", timeRanges.Count));
	}
	
	static void ParseDataString(string dataString) {
		// Parsed ranges are appended without clearing the list; an empty or missing saved value
		// adds nothing.
		if (!string.IsNullOrEmpty(dataString)) {
			string[] entries = dataString.Split(EntryDelimiter);
			foreach (string entry in entries) {
				DateTimeRange timeRange = new DateTimeRange(entry);
				timeRanges.Add(timeRange);
			}
		}
	}
	
	protected override void Setup ()
	{
		Load ();
		StartTracking();
	}
	
	void OnApplicationPause (bool isPaused) {
		// In the editor pause events are ignored, so there only quitting closes and saves the
		// span.
		if (!Application.isEditor) {
			if (isPaused) {
				StopTracking();
				Save();
			} else {
				StartTracking();
			}
		}
	}
	
	void OnApplicationQuit () {
		StopTracking();
		Save();
	}
}
