/*
 * Colour helpers: colours from 0-255 channels, unclamped interpolation (eased progress may
 * overshoot), a copy with some channels replaced, and a distinct colour for each index.
 */
using UnityEngine;

public static class DORVEZAColor {
	static readonly Color[] indexColors = {
		Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta, Color.white, Color.black
	};

	/// An opaque colour from red, green and blue given as 0..255.
	public static Color RGB(int red, int green, int blue) {
		return new Color(red / 255f, green / 255f, blue / 255f, 1f);
	}

	public static Color Lerp(Color from, Color to, float progress) {
		return new Color(
			from.r + (to.r - from.r) * progress,
			from.g + (to.g - from.g) * progress,
			from.b + (to.b - from.b) * progress,
			from.a + (to.a - from.a) * progress);
	}

	/// The colour with each channel that is given replaced.
	public static Color Set(Color color, float? r = null, float? g = null, float? b = null, float? a = null) {
		return new Color(r ?? color.r, g ?? color.g, b ?? color.b, a ?? color.a);
	}

	/// One of a fixed set of distinct colours, repeating every eight indices.
	public static Color ColorWithIndex(int index) {
		int count = indexColors.Length;
		return indexColors[((index % count) + count) % count];
	}
}
