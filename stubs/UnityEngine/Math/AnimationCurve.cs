/* Stand-in for the Unity engine: UnityEngine.AnimationCurve and Keyframe, a curve of keys evaluated by cubic Hermite interpolation. */
using System;

namespace UnityEngine {
	[Serializable]
	public struct Keyframe {
		float keyTime;
		float keyValue;
		float slopeIn;
		float slopeOut;

		public Keyframe(float time, float value, float inTangent, float outTangent) {
			keyTime = time;
			keyValue = value;
			slopeIn = inTangent;
			slopeOut = outTangent;
		}

		public float time { get { return keyTime; } set { keyTime = value; } }
		public float value { get { return keyValue; } set { keyValue = value; } }
		/* Slopes (value per unit of time) arriving at and leaving the key. */
		public float inTangent { get { return slopeIn; } set { slopeIn = value; } }
		public float outTangent { get { return slopeOut; } set { slopeOut = value; } }
	}

	/* Outside the keys the curve holds the first or last value (Unity's default clamp wrap mode). */
	[Serializable]
	public class AnimationCurve {
		Keyframe[] sortedKeys;

		public AnimationCurve() {
			sortedKeys = new Keyframe[0];
		}

		/* Keeps a copy of the keys, sorted by time. */
		public AnimationCurve(params Keyframe[] keys) {
			sortedKeys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(sortedKeys, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time) {
			int count = sortedKeys.Length;
			if (count == 0) return 0f;
			if (count == 1 || time <= sortedKeys[0].time) return sortedKeys[0].value;
			if (time >= sortedKeys[count - 1].time) return sortedKeys[count - 1].value;

			int i = 1;
			while (sortedKeys[i].time < time) i++;
			Keyframe k0 = sortedKeys[i - 1];
			Keyframe k1 = sortedKeys[i];

			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			// An infinite tangent marks a stepped (constant) segment.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
