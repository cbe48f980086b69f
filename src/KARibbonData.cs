/*
 * Pairs a ribbon's score with its label and orders ribbons by ascending score, so a sorted list
 * puts the lowest score first; null sorts before any ribbon.
 */
using System;

public class KARibbonData : IComparable {
	public int score;
	public string text;
	
	public KARibbonData(int score_, string text_) {
		text = text_;
		score = score_;
	}
	
	public int CompareTo(object obj) {
		if (obj == null) return 1;
		
		KARibbonData thatData = obj as KARibbonData;
		if (thatData != null)
			return this.score.CompareTo(thatData.score);
		else
			throw new ArgumentException("Object is not a KARibbonData");
	}
}
