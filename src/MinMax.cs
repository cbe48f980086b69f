/*
 * A range set in the inspector, from min to max, with a random value within it.
 */
using System;
using UnityEngine;

[Serializable]
public struct MinMax {
	public float min;
	public float max;

	/// A random value from min to max.
	public float RandomValue {
		get { return UnityEngine.Random.Range(min, max); }
	}
}
