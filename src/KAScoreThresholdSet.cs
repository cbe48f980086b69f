/*
 * Appends each threshold to the inherited scoreThresholds list in the order Add is called.
 */
using UnityEngine;

public class KAScoreThresholdSet : DORVEZAScoreThresholdSet {
	public override void Add(DORVEZAScoreThreshold scoreThreshold) {
		scoreThresholds.Add(scoreThreshold);
		
		if (scoreThreshold is DORVEZAPlayerScoreThreshold) {
			DORVEZAPlayerScoreThreshold playerScoreThreshold = scoreThreshold as DORVEZAPlayerScoreThreshold;
		}
	}
}
