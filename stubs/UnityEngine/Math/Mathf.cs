/* Stand-in for the Unity engine: UnityEngine.Mathf, the float maths helpers. */
using System;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public const float Rad2Deg = (float)(180.0 / Math.PI);
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		/* Unity's Sign returns 1 for zero. */
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }

		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) {
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
		public static int Clamp(int value, int min, int max) {
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
		public static float Clamp01(float value) {
			if (value < 0f) return 0f;
			if (value > 1f) return 1f;
			return value;
		}

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float LerpAngle(float a, float b, float t) {
			float delta = Repeat(b - a, 360f);
			if (delta > 180f) delta -= 360f;
			return a + delta * Clamp01(t);
		}

		/* Shortest signed difference from current to target, in degrees, in (-180, 180]. */
		public static float DeltaAngle(float current, float target) {
			float delta = Repeat(target - current, 360f);
			if (delta > 180f) delta -= 360f;
			return delta;
		}

		public static float MoveTowards(float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Sign(target - current) * maxDelta;
		}

		/* Wraps t into [0, length). */
		public static float Repeat(float t, float length) {
			return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		}

		/* Bounces t back and forth between 0 and length. */
		public static float PingPong(float t, float length) {
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		/* Equal but for rounding: they differ by at most a millionth of the larger one (so only zero
		 * matches zero). */
		public static bool Approximately(float a, float b) {
			return Math.Abs(a - b) <= Math.Max(Math.Abs(a), Math.Abs(b)) / 1000000f;
		}

		/* Like Unity, halves round to the nearest even number. */
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		/* 2D gradient noise (Perlin's improved noise, 2D), scaled to roughly 0..1. */
		public static float PerlinNoise(float x, float y) {
			double fx = Math.Floor(x), fy = Math.Floor(y);
			int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
			double dx = x - fx, dy = y - fy;
			double u = Fade(dx), v = Fade(dy);
			int aa = perm[perm[xi] + yi], ab = perm[perm[xi] + yi + 1];
			int ba = perm[perm[xi + 1] + yi], bb = perm[perm[xi + 1] + yi + 1];
			double x1 = LerpD(Grad(aa, dx, dy), Grad(ba, dx - 1, dy), u);
			double x2 = LerpD(Grad(ab, dx, dy - 1), Grad(bb, dx - 1, dy - 1), u);
			double n = LerpD(x1, x2, v);
			return Clamp01((float)((n + 1.0) * 0.5));
		}

		static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }
		static double LerpD(double a, double b, double t) { return a + (b - a) * t; }
		static double Grad(int hash, double x, double y) {
			switch (hash & 7) {
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		/* A fixed permutation of 0..255 (shuffled with a fixed-seed LCG), repeated twice. */
		static readonly int[] perm = BuildPermutation();
		static int[] BuildPermutation() {
			int[] p = new int[256];
			for (int i = 0; i < 256; i++) p[i] = i;
			uint state = 0x2545F491u;
			for (int i = 255; i > 0; i--) {
				state = state * 1664525u + 1013904223u;
				int j = (int)((state >> 8) % (uint)(i + 1));
				int tmp = p[i]; p[i] = p[j]; p[j] = tmp;
			}
			int[] result = new int[512];
			for (int i = 0; i < 512; i++) result[i] = p[i & 255];
			return result;
		}
	}
}

namespace UnityEngine {
	/* Number formatting shared by the vector types' ToString: invariant culture, and no "-0.0" for values that round to zero. */
	internal static class MathFormat {
		internal static string F1(float f) {
			string s = f.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
			return s == "-0.0" ? "0.0" : s;
		}
	}
}
