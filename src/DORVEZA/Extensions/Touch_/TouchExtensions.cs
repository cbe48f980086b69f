/*
 * Touch extensions: whether a touch is still on the screen (neither ended nor cancelled).
 */
using UnityEngine;

namespace DORVEZA.Extensions.Touch_ {
	public static class TouchExtensions {
		public static bool IsActive(this Touch touch) {
			return touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
		}
	}
}
