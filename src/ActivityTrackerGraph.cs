/*
 * Draws each tracked range as a yellow debug line across the middle of the screen, with a vertical
 * tick below each end, placing times along the screen width as a fraction of the day.
 */
using UnityEngine;

public class ActivityTrackerGraph : MonoBehaviour {
	
	void Start () {
		DrawGraph();
	}
	
	void Update () {
	
	}
	
	void DrawGraph () {
		foreach (DateTimeRange range in ActivityTracker.TimeRanges) {
			DrawTimeRange(range);
		}
	}
	
	void DrawTimeRange (DateTimeRange timeRange) {
		Debug.Log(timeRange);
		float startX = DateTimeToViewportX(timeRange.start);
		float endX = DateTimeToViewportX(timeRange.end);
		float graphWidth = endX - startX;
		// Equal positions, such as a start and end within the same minute, draw nothing.
		if (graphWidth == 0) {
			return;
		}
		
		Vector3 startPoint = Camera.main.ScreenToWorldPoint(new Vector3(startX * Screen.width, 0.5f*Screen.height, 0f));
		Vector3 endPoint = Camera.main.ScreenToWorldPoint(new Vector3(endX * Screen.width, 0.5f*Screen.height, 0f));
		startPoint.z = endPoint.z = 0;
		Debug.DrawLine(startPoint, endPoint, Color.yellow, 60f);
		Debug.DrawLine(startPoint - Vector3.up * 10, startPoint, Color.yellow, 600f);
		Debug.DrawLine(endPoint - Vector3.up * 10, endPoint, Color.yellow, 600f);
	}
	
	float DateTimeToViewportX (System.DateTime dateTime) {
		// Only hour and minute count; seconds and the date are dropped. Example: 18:30 gives 18.5
		// / 24 ≈ 0.771 of the screen width, so a range that crosses midnight ends to the left of
		// its start.
		float timeOfDayAsDecimal = dateTime.Hour + dateTime.Minute / 60f;
		return timeOfDayAsDecimal / 24f;
	}
}
