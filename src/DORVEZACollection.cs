/*
 * Collection helpers: a dictionary built from alternating keys and values, and a random element
 * of a list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DORVEZACollection {
	/// A dictionary of the given pairs: key, value, key, value, ... (a later key replaces an
	/// earlier one).
	public static Dictionary<TKey, TValue> Dictionary<TKey, TValue>(params object[] keysAndValues) {
		var dictionary = new Dictionary<TKey, TValue>();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2) {
			dictionary[(TKey)keysAndValues[i]] = (TValue)keysAndValues[i + 1];
		}
		return dictionary;
	}

	/// A random element of the list.
	public static T Random<T>(IList<T> list) {
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
}
