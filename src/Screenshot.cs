/*
 * Saves numbered screenshots. The counter lives in DORVEZABasicData under a fixed key, so numbering
 * continues across sessions.
 */
using UnityEngine;

public class Screenshot : PersistentInstance<Screenshot> {
	private static readonly string ScreenshotDataKey = "__ss_total";
	private static readonly string ScreenshotNameTemplate = "Screenshot_{0}.png";
	
	private static int ScreenshotCount
	{
		get{ return DORVEZABasicData.GetInt(ScreenshotDataKey, 0);  }
		set{ DORVEZABasicData.SetInt(ScreenshotDataKey, value); DORVEZABasicData.Save(); }
	}
	
	private static string ScreenshotName
	{
		get{ return string.Format(ScreenshotNameTemplate, ScreenshotCount); }
	}
	
	public static void TakeScreenshot()
	{
		Instance.Capture();
	}
	
	public int size = 1;
	public void Capture()
	{
		// size is CaptureScreenshot's resolution multiplier; with an empty store, the first file
		// is Screenshot_0.png, and the count is then incremented and saved.
		Application.CaptureScreenshot("Screenshots/" + ScreenshotName, size);
		ScreenshotCount++;
	}
}
