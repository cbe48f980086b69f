/*
 * Calls the refresh method of every LocalizeLabel or DORVEZALocalizedImage under a screen's
 * canvas, so they follow the current language.
 */
using UnityEngine;

public static class KALocalizedScreenHelper 
{
	public static void UpdateLocalizedLabels(DORVEZAScreen screen)
	{
		// GetComponentsInChildren skips inactive objects by default, so labels under disabled
		// objects are not refreshed.
		var localizedLabels = screen.canvas.GetComponentsInChildren<LocalizeLabel>();
		foreach (var label in localizedLabels) {
			label.UpdateText();
		}
	}

	public static void UpdateLocalizedImages(DORVEZAScreen screen)
	{
		var localizedImages = screen.canvas.GetComponentsInChildren<DORVEZALocalizedImage>();
		foreach (var image in localizedImages) {
			image.LocalizeAsset();
		}
	}
}
