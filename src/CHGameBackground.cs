/*
 * Connects the background to game manager events: lightning makes it flash and a theme change
 * advances the theme. Both handlers are removed when the object is destroyed.
 */
using UnityEngine;

public class CHGameBackground : CHBackground {

	void Awake()
	{
		CHGameManager.OnLightningStrike += Flash;
		CHGameManager.OnThemeChange += HandleOnThemeChange;
	}

	void OnDestroy()
	{
		CHGameManager.OnLightningStrike -= Flash;
		CHGameManager.OnThemeChange -= HandleOnThemeChange;
	}
}
