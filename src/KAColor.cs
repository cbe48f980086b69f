/*
 * The game's palette: the four piece colours, the fireball orange and a fully transparent white.
 */
using UnityEngine;

public static class KAColor
{
	public static readonly Color Red = new Color(0.93f, 0.20f, 0.24f, 1f);
	public static readonly Color Yellow = new Color(1.00f, 0.82f, 0.13f, 1f);
	public static readonly Color Blue = new Color(0.16f, 0.55f, 0.93f, 1f);
	public static readonly Color Green = new Color(0.30f, 0.80f, 0.35f, 1f);
	public static readonly Color Orange = new Color(1.00f, 0.50f, 0.05f, 1f);
	public static readonly Color ClearWhite = new Color(1f, 1f, 1f, 0f);
}
