/*
 * Pairs a start and end time and converts to and from a start|end string using DateTime.ToString
 * and DateTime.Parse with the current culture's default format, so saved text depends on that
 * culture.
 */
using UnityEngine;
using System;

[Serializable]
public class DateTimeRange {
	public DateTime start;
	public DateTime end;
	
	public DateTimeRange (DateTime start, DateTime end) {
		this.start = start;
		this.end = end;
	}

	public DateTimeRange (string rawDataString) {
		string[] values = rawDataString.Split('|');
		string startDataString = values[0];
		string endDataString = values[1];
		
		start = DateTime.Parse(startDataString);
		end = DateTime.Parse(endDataString);
	}
	
	public override string ToString () {
		return start.ToString() + "|" + end.ToString();
	}
}
