/*
 * Facts about the device the game runs on: its platform name, whether it is a tablet (a screen
 * diagonal of 6.5 inches or more) and whether it counts as high performance (two or more
 * processor cores).
 */
using System;
using UnityEngine;

public static class DORVEZADevice {
	const float TabletDiagonalInches = 6.5f;

	/// The name of the platform, as Application.platform gives it.
	public static string Name {
		get { return Application.platform.ToString(); }
	}

	public static bool IsTablet() {
		if (Screen.dpi <= 0f) {
			return false;
		}
		float diagonalPixels = Mathf.Sqrt((float)Screen.width * Screen.width + (float)Screen.height * Screen.height);
		return diagonalPixels / Screen.dpi >= TabletDiagonalInches;
	}

	public static bool IsHighPerformanceDevice() {
		return Environment.ProcessorCount >= 2;
	}
}
