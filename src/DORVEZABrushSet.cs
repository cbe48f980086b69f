/*
 * A set of colour brushes made from textures: Setup builds one brush per texture and RandomBrush
 * hands out one of them at random (null while the set is empty).
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DORVEZABrushSet {
	public List<Texture2D> textures = new List<Texture2D>();

	[System.NonSerialized]
	List<DORVEZAColorBrush> brushes = new List<DORVEZAColorBrush>();

	public void Setup() {
		brushes = new List<DORVEZAColorBrush>();
		foreach (Texture2D texture in textures) {
			brushes.Add(new DORVEZAColorBrush(texture));
		}
	}

	public DORVEZAColorBrush RandomBrush() {
		if (brushes == null || brushes.Count == 0) {
			return null;
		}
		return brushes[Random.Range(0, brushes.Count)];
	}
}
