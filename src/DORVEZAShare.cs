/*
 * Opens the device's share sheet with a text and a subject, anchored at a screen point; the callback
 * gets whether the player completed the share and the kind of activity chosen.
 */
using System;
using UnityEngine;
using NativeDevice;

public static class DORVEZAShare
{
	public static void ShareText(string text, string subject, Action<bool, string> callback, Vector2 point)
	{
		NativeShare.ShareText(text, subject, point, callback);
	}
}
