/*
 * Lists easing curves: none, linear, then quad, back and elastic variants.
 */
using UnityEngine;

public enum DORVEZAEasing {
	None,
	Linear,
	QuadIn,
	QuadOut,
	QuadInOut,
	BackIn,
	BackOut,
	ElasticIn,
	ElasticOut,
	ElasticBounceIn,
	ElasticBounceOut
};
