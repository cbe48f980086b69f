/*
 * Fades a UI widget's alpha, or blends its whole color, over time. Animate takes the target, an
 * optional start value (otherwise the alpha it has when the fade begins), an optional delay, and
 * whether to make the widget visible at once. IsVisible and SetVisible turn the widget's Graphic
 * on and off; alphaMultiplier scales the alpha that callers fade elements to.
 */
using UnityEngine;

public class UIColorAnimation : UIAnimation
{
	public float alphaMultiplier = 1f;

	[System.NonSerialized]
	bool animatesColor;
	[System.NonSerialized]
	bool hasFromAlpha;
	[System.NonSerialized]
	float fromAlpha;
	[System.NonSerialized]
	float toAlpha;
	[System.NonSerialized]
	Color fromColor;
	[System.NonSerialized]
	Color toColor;
	[System.NonSerialized]
	bool started;

	public float Alpha
	{
		get
		{
			return color.a;
		}
	}

	public bool IsVisible
	{
		get
		{
			return Widget != null && Widget.enabled;
		}
	}

	public void SetVisible(bool isVisible)
	{
		if (Widget != null)
		{
			Widget.enabled = isVisible;
		}
	}

	public void SetColor(Color newColor)
	{
		color = newColor;
	}

	public void Animate(float duration, float toAlpha, float? fromAlpha = null, float? delay = null, bool setVisible = false)
	{
		animatesColor = false;
		started = false;
		this.toAlpha = toAlpha;
		hasFromAlpha = fromAlpha.HasValue;
		if (hasFromAlpha)
		{
			this.fromAlpha = fromAlpha.Value;
			SetAlpha(this.fromAlpha);
		}
		if (setVisible)
		{
			SetVisible(true);
		}
		BeginAnimation(duration, delay ?? 0f);
	}

	public void Animate(float duration, Color toColor, Color fromColor, float delay = 0f, bool setVisible = false)
	{
		animatesColor = true;
		started = false;
		this.toColor = toColor;
		this.fromColor = fromColor;
		color = fromColor;
		if (setVisible)
		{
			SetVisible(true);
		}
		BeginAnimation(duration, delay);
	}

	protected override void ApplyProgress(float progress01)
	{
		if (animatesColor)
		{
			color = Color.Lerp(fromColor, toColor, progress01);
			return;
		}

		if (!started)
		{
			// Without a start value, the fade begins from the alpha the widget has once the
			// delay is over.
			started = true;
			if (!hasFromAlpha)
			{
				fromAlpha = Alpha;
			}
		}
		SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, progress01));
	}
}
