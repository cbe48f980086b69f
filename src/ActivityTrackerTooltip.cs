/*
 * Shows a box above mid-screen labelled with the clock time matching this object's horizontal
 * screen position, mapping the full width to 24 hours. Example: x at 0.75 of the width gives 18.0
 * hours, shown as 18:00.
 */
using UnityEngine;

public class ActivityTrackerTooltip : TrackTouch {
	
	void OnGUI () {
		Vector2 guiPos = Camera.main.WorldToScreenPoint(transform.position);
		float guiPosX = guiPos.x;
		
		float fraction = guiPosX / Screen.width;
		float scaledHours = fraction * 24f;
		int hours = Mathf.FloorToInt(scaledHours);
		float scaledMinutes = scaledHours - hours;
		int minutes = Mathf.FloorToInt(scaledMinutes * 60f);
		
		hours = Mathf.Clamp(hours, 0, 24);
		minutes = Mathf.Clamp(minutes, 0, 60);
		
		string timeLabel = hours.ToString().PadLeft(2,'0') + ":" + minutes.ToString().PadLeft(2,'0');
		
		float guiWidth = 100f;
		guiPosX -= guiWidth * 0.5f;
		GUI.Box(new Rect(guiPosX, Screen.height * 0.5f - 32f, guiWidth, 24f), timeLabel);
	}
}
