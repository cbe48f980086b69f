/*
 * Facts about the device's screen that pick the art: IsHD is true on screens whose shorter side
 * has at least 1024 pixels, which use the "-hd" assets.
 */
using UnityEngine;

public static class DORVEZAScreenData
{
	public static bool IsHD {
		get {
			return Mathf.Min(Screen.width, Screen.height) >= 1024;
		}
	}
}
