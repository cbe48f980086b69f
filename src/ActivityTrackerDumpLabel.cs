/*
 * On start, fills the widget's label with every tracked range as start|end, one per line.
 */
using UnityEngine;
using DORVEZA.UI;

public class ActivityTrackerDumpLabel : GLUIWidget {
	
	void Start () {
		Text.text = GetDumpString();
	}
	
	string GetDumpString () {
		string o = string.Empty;
		foreach (DateTimeRange range in ActivityTracker.TimeRanges) {
			o += range.ToString() + "\n";
		}
		return o;
	}
}
