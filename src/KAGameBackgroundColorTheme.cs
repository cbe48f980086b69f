/*
 * One colour theme of the game background (CHBackground): the gradient's top and bottom colours
 * and the score's colour.
 */
using System;
using UnityEngine;

[Serializable]
public class KAGameBackgroundColorTheme {
	public Color top;
	public Color bottom;
	public Color score;
}
