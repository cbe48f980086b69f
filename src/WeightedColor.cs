/*
 * Serializable pairing of a color with an integer weight.
 */
using UnityEngine;

[System.Serializable]
public class WeightedColor
{
	public Color color;
	public int weight;
}
