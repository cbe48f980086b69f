/*
 * Random helpers on UnityEngine.Random: coin flips, chances, an index that avoids the previous
 * one, values spread around a base and vectors spread around zero.
 */
using UnityEngine;

public static class DORVEZARandom {
	public static bool FiftyFifty() {
		return Random.value < 0.5f;
	}

	/// True with the given chance 0..1 (always at 1, never at 0).
	public static bool ProbabilityChance(float chance) {
		if (chance >= 1f) {
			return true;
		}
		return chance > 0f && Random.value < chance;
	}

	/// A random index from min (included) to count (excluded) other than excludeIndex, unless that is
	/// the only one there is.
	public static int RandomIndex(int count, int min, int excludeIndex) {
		bool canExclude = excludeIndex >= min && excludeIndex < count;
		if (!canExclude || count - min < 2) {
			return Random.Range(min, count);
		}
		int index = Random.Range(min, count - 1);
		return index >= excludeIndex ? index + 1 : index;
	}

	/// A value between center - spread and center + spread.
	public static float Spread(float center, float spread) {
		return center + Random.Range(-spread, spread);
	}

	/// A value between -spread and spread.
	public static float Spread(float spread) {
		return Spread(0f, spread);
	}

	/// A vector whose components lie between minus and plus those of spread.
	public static UnityEngine.Vector3 Vector3(UnityEngine.Vector3 spread) {
		return new UnityEngine.Vector3(Spread(spread.x), Spread(spread.y), Spread(spread.z));
	}
}
