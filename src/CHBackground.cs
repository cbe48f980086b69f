/*
 * Drives a four-vertex colour gradient on this object's mesh and keeps the game UI's score colour
 * in step with it. Colours change either at once or through a timed transition that blends the
 * top, bottom and score colours on each tick and applies the final values when it completes. A
 * flash briefly whitens the top vertices and fades them back in Update. Storm mode makes the
 * theme-change handler do nothing until it is turned off. Themes come from colorThemes, chosen by
 * a wrapping index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(MeshFilter))]
public class CHBackground : MonoBehaviour
{
	public Color topColor;
	public Color bottomColor;

	public List<ColorGradient> ColorGradients = new List<ColorGradient>();
	public List<Color> ScoreColors = new List<Color>();

	public List<KAGameBackgroundColorTheme> colorThemes = new List<KAGameBackgroundColorTheme>();

	private Color scoreColor;
	private Color targetScoreColor;

	private KAGameUIScreen gameUI;

	/// <summary>
	/// Wraps themeIndex with a modulo, so an index past the end still picks a theme. With a null or
	/// empty list it logs an error and returns null.
	/// </summary>
	private KAGameBackgroundColorTheme CurrentColorTheme
	{
	    get
	    {
	        if (colorThemes != null && colorThemes.Count > 0)
	        {
	            return colorThemes[themeIndex % colorThemes.Count];
	        }
	        Debug.LogError("CurrentColorTheme is null!");
	        return null;
	    }
	}

	/// <summary>
	/// Caches the screen after the first successful lookup. While the screen isn't loaded, each
	/// access logs an error, returns null and tries the lookup again next time.
	/// </summary>
	private KAGameUIScreen GameUI
	{
		get
		{
			if (gameUI == null)
			{
				if (!GLTUI.IsScreenLoaded<KAGameUIScreen>()) {
					Debug.LogError("KAGameUIScreen not loaded, cannot use with CHBackground now");
					return null;
				}
				gameUI = GLTUI.GetScreen<KAGameUIScreen>();
			}
			return gameUI;
		}
	}

	private int themeIndex;

	private MeshFilter meshFilter;
	private Mesh mesh;
	private Material material;
	private float flashDuration = 0.4f;
	private float flashTimer;

	private DORVEZATimer themeChangeTransitionTimer;

	/// <summary>
	/// Goes from 0 at the start of a flash to 1 when flashTimer reaches zero. For example, with a
	/// duration of 0.4 and 0.1 s left, 1 - 0.1/0.4 = 0.75.
	/// </summary>
	private float FlashProgress
	{
		get
		{
			return 1f - flashTimer / flashDuration;
		}
	}

	/// <summary>
	/// Vertices 0 and 2 hold the bottom colour and vertices 1 and 3 hold the top colour. Update and
	/// UpdateGradientColors both rely on this four-vertex layout.
	/// </summary>
	private Color[] gradientColors;

	void Start()
	{
		meshFilter = GetComponent<MeshFilter>();
		// Reading meshFilter.mesh gives this renderer its own mesh instance, so vertex colour
		// changes don't reach other objects that share the asset.
		mesh = meshFilter.mesh;
		material = GetComponent<Renderer>().material;
		// The material's _Color is reset to white; the visible gradient comes from the vertex
		// colours assigned below.
		material.SetColor("_Color", Color.white);
		gradientColors = new Color[] {bottomColor, topColor, bottomColor, topColor};
		mesh.colors = gradientColors;
	}

	public Color[] GradientColors
	{
		get
		{
			return gradientColors;
		}
	}

	public Color stormTop;
	public Color stormBottom;
	public Color stormScore;
	private bool isStorm;
	public bool IsStorm
	{
		get
		{
			return isStorm;
		}
	}

	/// <summary>
	/// Storm colours are applied, over 0.8 s, only on the change into storm. Turning storm off just
	/// clears the flag, and the storm colours stay until another theme is set.
	/// </summary>
	public void SetStorm(bool stormEnabled)
	{
		if (!isStorm && stormEnabled) {
			SetNewColors(stormTop, stormBottom, stormScore, .8f);
		}

		isStorm = stormEnabled;
	}

	/// <summary>
	/// Switches to the first theme instantly. The zero duration makes SetNewColors call GameUI
	/// directly, so the game UI screen has to be loaded.
	/// </summary>
	public void Reset()
	{
		themeIndex = 0;
		isStorm = false;
		SetNewColors(CurrentColorTheme);
	}

	protected void HandleOnThemeChange()
	{
		if (isStorm) {
			return;
		}

		// Steps forward one theme and wraps. For example, with 3 themes index 2 becomes (2+1+3)%3
		// = 0.
		themeIndex = (themeIndex + 1 + colorThemes.Count) % colorThemes.Count;
		SetThemeWithIndex(themeIndex);
	}

	Color GetScoreColorWithIndex(int index)
	{
		if (ScoreColors == null || ScoreColors.Count == 0)
		{
			return Color.magenta;
		}
		// Adding Count before the modulo keeps small negative indexes in range. For example, with
		// 4 colours, -1 gives (-1+4)%4 = 3.
		return ScoreColors[(index + ScoreColors.Count) % ScoreColors.Count];
	}

	public void SetThemeWithIndex(int newThemeIndex)
	{
		SetNewColors(colorThemes[newThemeIndex], .8f);

	}

	/// <summary>
	/// Restarts the flash. Any running colour transition is cancelled and its end state applied at
	/// once, so the flash fades toward the final topColor.
	/// </summary>
	public void Flash()
	{
		flashTimer = flashDuration;

		if (themeChangeTransitionTimer != null) {
			themeChangeTransitionTimer.Invalidate();
			themeChangeTransitionTimer = null;
			OnColorTransitionComplete();
		}
	}

	void OnColorTransitionComplete()
	{
		UpdateGradientColors();
		if (GameUI != null) {
			if (GLTUI.IsScreenVisible<KAEndScreenOverlay>()) {
				Debug.Log("Game over screen visible - dont set score color");
			} else {
				// The second colour is the target blended halfway toward black.
				GameUI.SetScoreColor(targetScoreColor, Color.Lerp(Color.black, targetScoreColor, .5f));
			}
		} else {
			Debug.LogError("Cannot set score scolor on game ui because game ui doesn't exist");
		}
	}

	void Update()
	{
		// Only the top vertices flash. Once the timer drops below zero they are set exactly to
		// topColor, so no faint white is left behind.
		if (flashTimer > 0f)
		{
			flashTimer -= Time.deltaTime;
			if (flashTimer < 0f)
			{
				gradientColors[1] = gradientColors[3] = topColor;
			}
			else
			{
				gradientColors[1] = gradientColors[3] = Color.Lerp(Color.white, topColor, FlashProgress);
			}
			mesh.colors = gradientColors;
		}
	}

	public void SetNewColors(KAGameBackgroundColorTheme colorTheme, float duration = 0f)
	{
		SetNewColors(colorTheme.top, colorTheme.bottom, colorTheme.score, duration);
	}

	/// <summary>
	/// The fields take the new values immediately, so topColor and bottomColor already hold the
	/// targets during a transition. The lambdas capture the old and new colours as locals.
	/// </summary>
	public void SetNewColors(Color newTopColor, Color newBottomColor, Color newTextColor, float duration = 0f)
	{
		Color oldTopColor = topColor;
		Color oldBottomColor = bottomColor;
		// scoreColor always holds the last target. A transition that is interrupted therefore
		// starts the next one from that target, not from the blend on screen.
		Color oldTextColor = scoreColor;

		topColor = newTopColor;
		bottomColor = newBottomColor;
		targetScoreColor = newTextColor;
		scoreColor = newTextColor;

		if (duration <= 0f)
		{
			UpdateGradientColors();
			GameUI.SetScoreColor(newTextColor, newBottomColor);
		}
		else
		{
			if (themeChangeTransitionTimer != null) {
				themeChangeTransitionTimer.Invalidate();
			}
			DORVEZATimer.Reuse(ref themeChangeTransitionTimer,
				duration,
				onComplete: (DORVEZATimer timer) => {
					OnColorTransitionComplete();
				},
				customFunction: (DORVEZATimer timer) => {
					// Each tick blends by timer.Progress. At 0.5, for example, the top colour is
					// halfway between the old and new values.
					UpdateGradientColors(Color.Lerp(oldTopColor, newTopColor, timer.Progress),
										 Color.Lerp(oldBottomColor, newBottomColor, timer.Progress));
					GameUI.SetScoreColor(Color.Lerp(oldTextColor, newTextColor, timer.Progress),
										 Color.Lerp(oldBottomColor, newBottomColor, timer.Progress));
				});
		}
	}

	private void UpdateGradientColors()
	{
		UpdateGradientColors(topColor, bottomColor);
	}

	private void UpdateGradientColors(Color tColor, Color bColor)
	{
		gradientColors[0] = gradientColors[2] = bColor;
		gradientColors[1] = gradientColors[3] = tColor;
		mesh.colors = gradientColors;
	}
}
