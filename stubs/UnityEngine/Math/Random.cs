/* Stand-in for the Unity engine: UnityEngine.Random, the global seedable random number source; it starts
 * from seed 0, so that a run of the start repeats. */
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random generator = new System.Random(0);

		/* Restarts the sequence from seed, so runs can be repeated. */
		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		/* A float in [0, 1], both ends included. */
		public static float value {
			get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
		}

		/* A float in [min, max], both ends included. */
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		/* An int in [min, max), max excluded; returns min when min == max, and a value in (max, min] when min > max. */
		public static int Range(int min, int max) {
			if (min < max) return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
			if (min > max) return (int)(min - (long)(generator.NextDouble() * ((long)min - max)));
			return min;
		}

		/* A uniformly distributed point inside the circle of radius 1. */
		public static Vector2 insideUnitCircle {
			get {
				double angle = generator.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(generator.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}
	}
}
